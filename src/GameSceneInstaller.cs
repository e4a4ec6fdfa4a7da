/*
 * Binds one eagerly created EventAggregator, declares the game's signal types and, when
 * _installSave is set, adds the save observer. The observer is bound both as itself and as
 * IDisposable with AsSingle on the same type. Both bindings therefore resolve to one instance,
 * which Zenject disposes along with the container.
 */
using System;
using SaveSystem.Observers;
using UnityEngine;
using Zenject;

public class GameSceneInstaller : MonoInstaller<GameSceneInstaller>
{
    [Header("Initialize Game Events")]
    [SerializeField]
    private bool _installSave;

    public override void InstallBindings()
    {
        Container.Bind<EventAggregator>().AsSingle().NonLazy();
        InstallEvents();

        if (_installSave)
        {
            InstallSaveObservers();
        }
    }

    private void InstallEvents()
    {
        Container.DeclareSignal<CraftSignal>();
        Container.DeclareSignal<PlayerSignal>();
        Container.DeclareSignal<EventAggregatorSignal>();
        Container.DeclareSignal<InventorySignal>();
        Container.DeclareSignal<AttackSignal>();
    }

    private void InstallSaveObservers()
    {
        Container.Bind<EventAggregatorObserver>().AsSingle().NonLazy();
        Container.Bind<IDisposable>().To<EventAggregatorObserver>().AsSingle().NonLazy();
    }
}
