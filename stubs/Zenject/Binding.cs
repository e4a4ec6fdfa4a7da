// Stand-in for Zenject's binding data: what one Bind/DeclareSignal/BindMemoryPool call declared.
using System;
using UnityEngine;

namespace Zenject
{
    internal enum BindingKind
    {
        New,
        Instance,
        NewComponentOnNewGameObject,
        ComponentInNewPrefab
    }

    internal sealed class Binding
    {
        internal Type ContractType;
        internal Type ConcreteType;
        internal BindingKind Kind = BindingKind.New;
        internal object Instance;
        internal Transform Parent;
        internal GameObject Prefab;
        internal int InitialSize;
        internal bool Single;
        internal bool NonLazy;

        // runs on a new instance after its injection (memory pools: create the initial items)
        internal Action<object> AfterInject;
    }
}
