/*
 * Installs the quest system: the data controller and data paths, the builders, an optional save
 * observer, the tracker, the manager and the observer factory. It then loads the quest UI scene
 * additively. The tracker, manager and data controller each get a new GameObject, and the data
 * controller's sits under the installer. IDataService maps to DummyDataService.
 */
using System;
using UnityEngine;
using Zenject;
using UnityEngine.SceneManagement;
using GALMEZA.Game.QuestSystem.Observers;
using GALMEZA.Game.QuestSystem.Data;
using GALMEZA.Game.QuestSystem;
using GALMEZA.Game.QuestSystem.Rewards;
using SaveSystem.Observers;

namespace Zenject
{
    public class QuestInstaller : MonoInstaller<QuestInstaller>
    {
        #region Serialized fields
        [SerializeField]
        private string _resourcePath = "Quests/TempConfig";

        [SerializeField]
        private string _giversPath = "Quests/QuestGivers";

        [SerializeField]
        private bool _loadUIScene = true;

        [SerializeField]
        private bool _installSaves = true;
        #endregion

        /// <summary>
        /// The scene must be in the build settings for LoadScene by name to succeed.
        /// </summary>
        private const string UI_SCENE_NAME = "QuestPanel";

        public override void InstallBindings()
        {
            InstallDataService();
            InstallBuilders();
            if(_installSaves)
            {
                InstallSaveObservers();
            }
            Container.Bind<QuestTracker>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<QuestGameManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<ObserverFactory>().AsSingle().NonLazy();
            if (_loadUIScene)
            {
                // The additive load keeps the current scene open and finishes in a later frame,
                // not during binding.
                SceneManager.LoadScene(UI_SCENE_NAME, LoadSceneMode.Additive);
            }
        }
            
        private void InstallDataService()
        {
            Container.Bind<QuestDataController>().FromNewComponentOnNewGameObject().UnderTransform(transform).AsSingle().NonLazy();
            // Both paths are bound as plain strings without an identifier.
            Container.Bind<string>().FromInstance(_resourcePath).AsSingle();
            Container.Bind<string>().FromInstance(_giversPath);

            Container.Bind<IDataService>().To<DummyDataService>().AsSingle().NonLazy();
        }

        private void InstallBuilders()
        {
            Container.Bind<QuestBuilder>().AsSingle();
            Container.Bind<RewardParser>().AsSingle();
        }

        private void InstallSaveObservers()
        {
            // Uses the same pattern as the game scene's save observer, reaching one instance both
            // as itself and as IDisposable.
            Container.Bind<QuestObserver>().AsSingle().NonLazy();
            Container.Bind<IDisposable>().To<QuestObserver>().AsSingle().NonLazy();
        }
    }
}
