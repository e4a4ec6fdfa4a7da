/*
 * Draws one row in the quest list: the quest's localized title, its progress on every bar, and the
 * objects grouped for its current state. SetQuest moves the OnValuesUpdate subscription to the new
 * quest and redraws. OnEnable and OnDisable add and remove that subscription, so an inactive row
 * stops redrawing. BtnShowInfo hands the quest to the shared info panel.
 */
using System;
using System.Collections.Generic;
using GALMEZA.Game.QuestSystem;
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

namespace GALMEZA.Game.UI.Quest
{
    public class QuestUIView : MonoBehaviour
    {
        [Inject]
        private QuestUIInfo _infoView;

        [SerializeField]
        private Text _headerLabel;

        [SerializeField]
        private Slider[] _progressBars;

        [SerializeField]
        private List<StateContainer> _states;

        public QuestUnit TrackedQuest { get; private set; }

        /// <summary>
        /// Remembers the container currently shown, so the next SetState can hide it.
        /// </summary>
        private StateContainer _currentState;

        public void SetQuest(QuestUnit quest)
        {
            if (TrackedQuest != null)
            {
                TrackedQuest.OnValuesUpdate -= OnQuestUpdate;
            }
            TrackedQuest = quest;
            // Redraws on every value change of the tracked quest.
            TrackedQuest.OnValuesUpdate += OnQuestUpdate;
            UpdateView();
        }

        private void OnQuestUpdate()
        {
            UpdateView();
        }

        private void OnEnable()
        {
            if (TrackedQuest != null)
            {
                TrackedQuest.OnValuesUpdate += OnQuestUpdate;
                UpdateView();
            }
        }

        private void OnDisable()
        {
            if (TrackedQuest != null)
            {
                TrackedQuest.OnValuesUpdate -= OnQuestUpdate;
            }
        }

        private void UpdateView()
        {
            _headerLabel.text = LanguageManager.Instance.GetTextValue(TrackedQuest.GetTitle());
            // Every bar shows the same overall progress value.
            foreach (var bar in _progressBars)
            {
                bar.value = TrackedQuest.GetProgress();
            }

            SetState(TrackedQuest.State);
        }

        private void SetState(QuestState state)
        {
            if (_currentState != null)
            {
                _currentState.SetActive(false);
            }

            // Takes the first container whose CurrentState matches, and when none matches no state
            // objects are shown.
            _currentState = _states.Find(s => s.CurrentState == state);

            if (_currentState != null)
            {
                _currentState.SetActive(true);
            }
        }

        public void BtnShowInfo()
        {
            _infoView.ShowInfo(TrackedQuest);
        }

        /// <summary>
        /// Groups the objects shown together for one quest state.
        /// </summary>
        [Serializable]
        internal class StateContainer
        {
            public QuestState CurrentState;

            [SerializeField]
            private GameObject[] _activeObjects;

            public void SetActive(bool isActive)
            {
                foreach (var obj in _activeObjects)
                {
                    obj.SetActive(isActive);
                }
            }
        }
    }
}
