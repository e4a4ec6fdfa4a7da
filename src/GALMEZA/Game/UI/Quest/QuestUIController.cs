/*
 * Keeps a pooled list of quest views in sync with the selected tab's collection, and keeps the
 * shared info panel pointed at a listed quest. Injection builds the Active and Completed
 * collections and selects Active. Each quest-added or quest-removed event, each enable and each
 * tab switch re-runs UpdateQuestViews. That method spawns views for new quest IDs and despawns
 * views whose quest has left the collection. _createdViews maps each quest ID to its live view.
 */
using System.Collections.Generic;
using System.Linq;
using Zenject;
using GALMEZA.Game.QuestSystem;
using UnityEngine;

namespace GALMEZA.Game.UI.Quest
{
    public class QuestUIController : MonoBehaviour
    {
        /// <summary>
        /// Zenject memory pool type, which QuestUIInstaller binds to the view prefab.
        /// </summary>
        public class Pool : MonoMemoryPool<QuestUIView>
        { }

        private DiContainer _container;
        private Pool _pool;
        private QuestGameManager _questManager;
        private QuestTracker _tracker;

        [SerializeField]
        private Transform _questViewsContent;

        private QuestUIInfo _infoView;
        private IQuestCollection _activeCollection;

        /// <summary>
        /// Scratch list of IDs to remove, reused and cleared after every sync.
        /// </summary>
        private List<int> _removeIDList = new List<int>(30);
        private Dictionary<int, QuestUIView> _createdViews = new Dictionary<int, QuestUIView>();
        /// <summary>
        /// Maps each tab to its quest source. Only Active and Completed are registered, so
        /// SetContent with any other TabType throws KeyNotFoundException.
        /// </summary>
        private Dictionary<TabType, IQuestCollection> _contentTypes = new Dictionary<TabType, IQuestCollection>();

        [Inject]
        private void Construct(DiContainer container, Pool pool, QuestGameManager questManager, QuestUIInfo infoView, QuestTracker tracker)
        {
            _container = container;
            _pool = pool;
            _questManager = questManager;
            _infoView = infoView;
            _tracker = tracker;

            _contentTypes.Add(TabType.Active, new ActiveQuestCollection(questManager)); 
            _contentTypes.Add(TabType.Completed, new CompletedQuestCollection(tracker));

            SetContent(TabType.Active);
        }

        private void OnEnable()
        {
            QuestGameManager.OnQuestAdded += OnQuestAddedHandler;
            QuestGameManager.OnQuestRemoved += OnQuestRemovedHandler;

            // Resyncs on enable because quest events raised while the component was disabled were
            // not received.
            UpdateQuestViews();
        }

        private void OnDisable()
        {
            QuestGameManager.OnQuestRemoved -= OnQuestRemovedHandler;
            QuestGameManager.OnQuestAdded -= OnQuestAddedHandler;
        }

        private void UpdateQuestViews()
        {
            var questList = _activeCollection.GetCollection();

            foreach (var q in questList)
            {
                // An empty info panel is filled with the first quest met in the collection.
                if (_infoView.Quest == null)
                {
                    _infoView.ShowInfo(q);
                }

                if (!_createdViews.ContainsKey(q.ID))
                {
                    CreateQuestView(q);
                }
            }

            // Removal waits for a second pass because a Dictionary cannot be modified while it is
            // being enumerated.
            foreach (var pair in _createdViews)
            {
                if (!questList.Contains(pair.Value.TrackedQuest))
                {
                    _removeIDList.Add(pair.Key);
                }
            }

            foreach (var id in _removeIDList)
            {
                RemoveView(id);
            }
            _removeIDList.Clear();
        }

        private void CreateQuestView(QuestUnit quest)
        {
            var view = _pool.Spawn();
            view.SetQuest(quest);

            // After reparenting, the local scale is reset to one so the view shows at unit scale
            // under the content transform.
            view.transform.SetParent(_questViewsContent);
            view.transform.localScale = Vector3.one;
            view.gameObject.SetActive(true);

            // Quest IDs are the keys. Callers check ContainsKey first, since Add throws on a
            // duplicate key.
            _createdViews.Add(quest.ID, view);
        }

        private void RemoveView(int id)
        {
            if (_createdViews.ContainsKey(id))
            {
                _pool.Despawn(_createdViews[id]);
                _createdViews.Remove(id);
            }
        }

        private void OnQuestRemovedHandler(QuestUnit quest)
        {
            // Syncing first despawns the removed quest's view before the panel is repointed.
            UpdateQuestViews();

            if (_infoView.Quest == quest)
            {
                SetDefaultQuestInfo();
            }
        }

        private void SetDefaultQuestInfo()
        {
            var currentList = _activeCollection.GetCollection();

            // With nothing to show, the panel switches to its empty state.
            if (currentList.IsNullOrEmpty())
            {
                _infoView.ShowInfo(null);
                return;
            }

            var firstQuest = currentList.First();

            if (firstQuest != null)
            {
                _infoView.ShowInfo(firstQuest);
            }
        }

        private void OnQuestAddedHandler(QuestUnit quest)
        {
            UpdateQuestViews();
        }

        public void SetContent(TabType type)
        {
            _activeCollection = _contentTypes[type];
            SetDefaultQuestInfo();
            // Default info is chosen before the sync, so UpdateQuestViews finds a filled panel and
            // leaves it unless the list is empty.
            UpdateQuestViews();
        }

        /// <summary>
        /// Casts the int directly to TabType, so 1 selects the TabType whose value is 1, and values
        /// without a registered tab fail in the lookup.
        /// </summary>
        public void SetContent(int id)
        {
            SetContent((TabType)id);
        }
    }
}
