// Stand-in for Zenject's fluent binders: Bind<T>().To<U>().From...().UnderTransform(..).AsSingle().NonLazy() and the memory pool binder.
using UnityEngine;

namespace Zenject
{
    public class NonLazyBinder
    {
        internal readonly Binding Binding;

        internal NonLazyBinder(Binding binding)
        {
            Binding = binding;
        }

        public void NonLazy()
        {
            Binding.NonLazy = true;
        }
    }

    public class ScopeBinder : NonLazyBinder
    {
        internal ScopeBinder(Binding binding) : base(binding)
        {
        }

        public NonLazyBinder AsSingle()
        {
            Binding.Single = true;
            return this;
        }
    }

    public class TransformScopeBinder : ScopeBinder
    {
        internal TransformScopeBinder(Binding binding) : base(binding)
        {
        }

        public ScopeBinder UnderTransform(Transform parent)
        {
            Binding.Parent = parent;
            return this;
        }
    }

    public class FromBinderGeneric<TContract> : ScopeBinder
    {
        internal FromBinderGeneric(Binding binding) : base(binding)
        {
        }

        public ScopeBinder FromInstance(TContract instance)
        {
            Binding.Kind = BindingKind.Instance;
            Binding.Instance = instance;
            if (instance != null)
                Binding.ConcreteType = instance.GetType();
            return this;
        }

        public TransformScopeBinder FromNewComponentOnNewGameObject()
        {
            Binding.Kind = BindingKind.NewComponentOnNewGameObject;
            return new TransformScopeBinder(Binding);
        }
    }

    public class ConcreteBinderGeneric<TContract> : FromBinderGeneric<TContract>
    {
        internal ConcreteBinderGeneric(Binding binding) : base(binding)
        {
        }

        public FromBinderGeneric<TConcrete> To<TConcrete>() where TConcrete : TContract
        {
            Binding.ConcreteType = typeof(TConcrete);
            return new FromBinderGeneric<TConcrete>(Binding);
        }
    }

    public class MemoryPoolFromBinder<TItemContract>
    {
        internal readonly Binding Binding;

        internal MemoryPoolFromBinder(Binding binding)
        {
            Binding = binding;
        }

        /// <summary>
        /// Ends the chain here, while Zenject's version returns a binder that takes further options
        /// such as UnderTransformGroup.
        /// </summary>
        public void FromComponentInNewPrefab(GameObject prefab)
        {
            Binding.Prefab = prefab;
        }
    }

    public class MemoryPoolInitialSizeBinder<TItemContract> : MemoryPoolFromBinder<TItemContract>
    {
        internal MemoryPoolInitialSizeBinder(Binding binding) : base(binding)
        {
        }

        public MemoryPoolFromBinder<TItemContract> WithInitialSize(int size)
        {
            Binding.InitialSize = size;
            return this;
        }
    }
}
