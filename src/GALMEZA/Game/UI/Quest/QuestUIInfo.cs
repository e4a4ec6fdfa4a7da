/*
 * Shows one quest's title, description, condition slots and reward slots, and lets the player
 * claim its reward. ShowInfo swaps the tracked quest and moves the OnValuesUpdate subscription to
 * it, so UpdateInfo reruns on each change. A null quest shows the disabled content instead.
 * OnEnable and OnDisable re-subscribe and unsubscribe, so a hidden panel stops reacting to quest
 * updates.
 */
using GALMEZA.Game.QuestSystem;
using GALMEZA.Game.QuestSystem.Rewards;
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

namespace GALMEZA.Game.UI.Quest
{
    public class QuestUIInfo : MonoBehaviour
    {
        /// <summary>
        /// Field-injected, and used only when claiming rewards.
        /// </summary>
        [Inject]
        private QuestGameManager _questManager;

        [SerializeField]
        private Transform _rewardRoot;

        [SerializeField]
        private GameObject _rewardPrefab;

        [SerializeField]
        private QuestInfoSlot[] _rewardSlots;

        [SerializeField]
        private Transform _conditionRoot;

        [SerializeField]
        private GameObject _conditionPrefab;

        [SerializeField]
        private QuestInfoSlot[] _conditionSlots;

        [SerializeField]
        private Text _questInfo;

        [SerializeField]
        private Text _questName;

        public QuestUnit Quest => _quest;

        /// <summary>
        /// Null means the panel is in its empty state.
        /// </summary>
        private QuestUnit _quest;

        [SerializeField]
        private GameObject _enabledContent;

        [SerializeField]
        private GameObject _disabledContent;

        [SerializeField]
        private Button _rewardButton;

        private void Awake()
        {
            // Chooses enabled or disabled content before any quest is shown.
            SetView(_quest != null);
        }

        private void OnEnable()
        {
            // Re-subscribes after OnDisable dropped the handler, and picks up changes missed while
            // the panel was hidden.
            if(_quest != null)
                ShowInfo(_quest);
        }

        private void OnDisable()
        {
            if(_quest != null)
                _quest.OnValuesUpdate -= OnQuestUpdate;
        }

        public void ShowInfo(QuestUnit quest)
        {
            // The old quest is unsubscribed first so it stops refreshing this panel.
            if (_quest != null)
            {
                _quest.OnValuesUpdate -= OnQuestUpdate;
            }

            _quest = quest;

            SetView(_quest != null);

            if(_quest != null)
                _quest.OnValuesUpdate += OnQuestUpdate;
            else
            {
                // Returns early because there is nothing to fill in, and UpdateInfo would
                // otherwise dereference the null quest.
                return;
            }
            UpdateInfo();
        }

        private void UpdateInfo()
        {
            // The claim button works only once the quest state is Complete.
            _rewardButton.interactable = _quest.State == QuestState.Complete;

            // Slot i shows condition i. For example, four slots with two conditions leave slots 2
            // and 3 hidden, and a null condition also hides its slot.
            for (int i = 0; i < _conditionSlots.Length; i++)
            {
                if (i < _quest.Conditions.Count && _quest.Conditions[i] != null)
                {
                    _conditionSlots[i].InitializeSlot(_quest.Conditions[i].GetProgress(), _quest.Conditions[i].GetSpriteName());
                    _conditionSlots[i].gameObject.SetActive(true);
                }
                else
                {
                    _conditionSlots[i].gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < _rewardSlots.Length; i++)
            {
                // Rewards whose RewardType is "Quest" get no slot, and later rewards do not move
                // up to fill it. For example, rewards [item, Quest, item] show slots 0 and 2.
                if (i < _quest.Rewards.Count && _quest.Rewards[i] != null && _quest.Rewards[i].RewardType != "Quest")
                {
                    _rewardSlots[i].InitializeSlot(_quest.Rewards[i].GetInfo(),_quest.Rewards[i].GetSprite());
                    _rewardSlots[i].gameObject.SetActive(true);
                }
                else
                {
                    _rewardSlots[i].gameObject.SetActive(false);
                }
            }

            // The title and phrase are localization keys that LanguageManager resolves.
            _questName.text = LanguageManager.Instance.GetTextValue(_quest.GetTitle());
            _questInfo.text = LanguageManager.Instance.GetTextValue(_quest.GetPhrase());
        }

        private void SetView(bool isActive)
        {
            _enabledContent.SetActive(isActive);
            _disabledContent.SetActive(!isActive);
        }

        private void OnQuestUpdate()
        {
            UpdateInfo();
        }

        public void BtnApplyReward()
        {
            if (_quest == null)
                return;
            // The reward is applied before the quest is removed from the manager.
            _questManager.ApplyReward(_quest);
            _questManager.RemoveQuest(_quest);
        }
    }
}
