/*
 * Binds the quest row pool, prefilled with 10 views instantiated from the assigned prefab.
 */
using UnityEngine;
using Zenject;
using GALMEZA.Game.UI.Quest;

namespace Zenject
{
    public class QuestUIInstaller : MonoInstaller<QuestUIInstaller>
    {
        [SerializeField]
        private GameObject _questViewPrototype;

        public override void InstallBindings()
        {
            Container.BindMemoryPool<QuestUIView, QuestUIController.Pool>().WithInitialSize(10).FromComponentInNewPrefab(_questViewPrototype);
        }
    }
}
