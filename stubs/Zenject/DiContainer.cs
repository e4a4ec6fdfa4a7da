// Stand-in for Zenject's DiContainer: bindings, resolution (own bindings, then the parent's), instantiation and injection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class DiContainer
    {
        readonly DiContainer _parent;
        readonly List<Binding> _bindings = new List<Binding>();
        readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        readonly HashSet<Type> _constructing = new HashSet<Type>();
        readonly List<object> _injectQueue = new List<object>();
        bool _disposed;

        public DiContainer(DiContainer parentContainer)
        {
            _parent = parentContainer;
        }

        // ---- binding ----

        public ConcreteBinderGeneric<TContract> Bind<TContract>()
        {
            return new ConcreteBinderGeneric<TContract>(AddBinding(typeof(TContract)));
        }

        public void DeclareSignal<TSignal>() where TSignal : SignalBase
        {
            AddBinding(typeof(TSignal)).Single = true;
        }

        public MemoryPoolInitialSizeBinder<TItemContract> BindMemoryPool<TItemContract, TPool>() where TPool : MemoryPoolBase<TItemContract>
        {
            Binding binding = AddBinding(typeof(TPool));
            binding.Single = true;
            binding.AfterInject = pool => ((TPool)pool).Setup(
                () => (TItemContract)(object)InstantiatePrefabForComponent(typeof(TItemContract), binding.Prefab, null),
                binding.InitialSize);
            return new MemoryPoolInitialSizeBinder<TItemContract>(binding);
        }

        internal void BindInstance(Type contractType, object instance)
        {
            Binding binding = AddBinding(contractType);
            binding.Kind = BindingKind.Instance;
            binding.Instance = instance;
            binding.ConcreteType = instance.GetType();
        }

        Binding AddBinding(Type contractType)
        {
            Binding binding = new Binding { ContractType = contractType, ConcreteType = contractType };
            _bindings.Add(binding);
            return binding;
        }

        // ---- resolving ----

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract));
        }

        public object Resolve(Type contractType)
        {
            object result;
            if (TryResolveBound(contractType, out result))
                return result;
            Type elementType = ListElementType(contractType);
            if (elementType != null)
            {
                IList list = (IList)Activator.CreateInstance(contractType);
                foreach (object item in ResolveAll(elementType))
                    list.Add(item);
                return list;
            }
            throw new InvalidOperationException("Unable to resolve type '" + contractType + "'");
        }

        // the one binding of the type here, else in the parent
        bool TryResolveBound(Type contractType, out object result)
        {
            if (contractType == typeof(DiContainer))
            {
                result = this;
                return true;
            }
            Binding found = null;
            foreach (Binding binding in _bindings)
            {
                if (binding.ContractType != contractType)
                    continue;
                if (found != null)
                    throw new InvalidOperationException("Found multiple matches when only one was expected for type '" + contractType + "'");
                found = binding;
            }
            if (found != null)
            {
                result = Provide(found);
                return true;
            }
            if (_parent != null)
                return _parent.TryResolveBound(contractType, out result);
            result = null;
            return false;
        }

        // every binding of the type, in declaration order, own ones first
        List<object> ResolveAll(Type contractType)
        {
            List<object> result = new List<object>();
            foreach (Binding binding in _bindings.ToArray())
            {
                if (binding.ContractType == contractType)
                    result.Add(Provide(binding));
            }
            if (_parent != null)
                result.AddRange(_parent.ResolveAll(contractType));
            return result;
        }

        static Type ListElementType(Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return type.GetGenericArguments()[0];
            return null;
        }

        object Provide(Binding binding)
        {
            if (binding.Kind == BindingKind.Instance)
            {
                InjectIfQueued(binding.Instance);
                return binding.Instance;
            }
            object existing;
            if (binding.Single && _singletons.TryGetValue(binding.ConcreteType, out existing))
                return existing;

            Action<object> register = null;
            if (binding.Single)
                register = instance => _singletons[binding.ConcreteType] = instance;

            object created;
            switch (binding.Kind)
            {
                case BindingKind.NewComponentOnNewGameObject:
                    created = InstantiateComponentOnNewGameObject(binding.ConcreteType, binding.Parent, register);
                    break;
                case BindingKind.ComponentInNewPrefab:
                    created = InstantiatePrefabForComponent(binding.ConcreteType, binding.Prefab, register);
                    break;
                default:
                    created = InstantiateInternal(binding.ConcreteType, new object[0], register);
                    break;
            }
            binding.AfterInject?.Invoke(created);
            return created;
        }

        // ---- instantiating ----

        public T Instantiate<T>(params object[] extraArgs)
        {
            return (T)InstantiateInternal(typeof(T), extraArgs, null);
        }

        public T InstantiateComponent<T>(GameObject gameObject) where T : Component
        {
            T component = gameObject.AddComponent<T>();
            InjectMembers(component, new List<object>());
            return component;
        }

        // constructor with extra args matched by type and the rest resolved, then [Inject] members;
        // onCreated sees the instance before its members are injected
        object InstantiateInternal(Type concreteType, object[] extraArgs, Action<object> onCreated)
        {
            List<object> args = new List<object>();
            if (extraArgs != null)
                args.AddRange(extraArgs.Where(a => a != null));

            ConstructorInfo constructor = FindConstructor(concreteType);
            if (!_constructing.Add(concreteType))
                throw new InvalidOperationException("Circular dependency found while constructing type '" + concreteType + "'");
            object instance;
            try
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                object[] values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                    values[i] = ResolveArgument(parameters[i].ParameterType, args);
                instance = Invoke(() => constructor.Invoke(values));
            }
            finally
            {
                _constructing.Remove(concreteType);
            }
            onCreated?.Invoke(instance);
            InjectMembers(instance, args);
            return instance;
        }

        static ConstructorInfo FindConstructor(Type type)
        {
            ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (constructors.Length == 0)
                throw new InvalidOperationException("Type '" + type + "' has no constructor to instantiate it with");
            if (constructors.Length == 1)
                return constructors[0];
            return constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false))
                ?? constructors.OrderBy(c => c.GetParameters().Length).First();
        }

        // a new GameObject named after the type; the component is added while it is inactive and
        // injected, then the object is activated so Awake runs after injection
        Component InstantiateComponentOnNewGameObject(Type componentType, Transform parent, Action<object> onCreated)
        {
            GameObject gameObject = new GameObject(componentType.Name);
            gameObject.SetActive(false);
            if (parent != null)
                gameObject.transform.SetParent(parent, false);
            Component component = gameObject.AddComponent(componentType);
            onCreated?.Invoke(component);
            InjectMembers(component, new List<object>());
            gameObject.SetActive(true);
            return component;
        }

        // the prefab is instantiated inactive, its MonoBehaviours injected, then it is activated if the prefab was active
        internal Component InstantiatePrefabForComponent(Type componentType, GameObject prefab, Action<object> onCreated)
        {
            bool wasActive = prefab.activeSelf;
            if (wasActive)
                prefab.SetActive(false);
            GameObject gameObject;
            try
            {
                gameObject = Object.Instantiate(prefab);
            }
            finally
            {
                if (wasActive)
                    prefab.SetActive(true);
            }
            Component component = gameObject.GetComponentsInChildren<Component>(true).FirstOrDefault(componentType.IsInstanceOfType);
            if (component == null)
                throw new InvalidOperationException("Could not find component '" + componentType + "' on prefab '" + prefab.name + "'");
            onCreated?.Invoke(component);
            InjectGameObject(gameObject);
            if (wasActive)
                gameObject.SetActive(true);
            return component;
        }

        // the MonoBehaviours of an object made without the container (Object.Instantiate)
        public void InjectGameObject(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
                InjectMembers(behaviour, new List<object>());
        }

        internal void QueueForInject(object instance)
        {
            _injectQueue.Add(instance);
        }

        // injects what was queued (scene objects) and not yet injected on the way
        internal void FlushInjectQueue()
        {
            while (_injectQueue.Count > 0)
            {
                object instance = _injectQueue[0];
                _injectQueue.RemoveAt(0);
                Object unityObject = instance as Object;
                if (!ReferenceEquals(unityObject, null) && !unityObject)
                    continue;
                InjectMembers(instance, new List<object>());
            }
        }

        void InjectIfQueued(object instance)
        {
            int index = _injectQueue.FindIndex(q => ReferenceEquals(q, instance));
            if (index < 0)
                return;
            _injectQueue.RemoveAt(index);
            InjectMembers(instance, new List<object>());
        }

        // fields and properties, then methods; base class members before those of derived classes
        void InjectMembers(object instance, List<object> args)
        {
            int queued = _injectQueue.FindIndex(q => ReferenceEquals(q, instance));
            if (queued >= 0)
                _injectQueue.RemoveAt(queued);

            InjectInfo info = InjectInfo.Get(instance.GetType());
            foreach (MemberInfo member in info.Members)
            {
                FieldInfo field = member as FieldInfo;
                if (field != null)
                    field.SetValue(instance, ResolveArgument(field.FieldType, args));
                else
                {
                    PropertyInfo property = (PropertyInfo)member;
                    property.SetValue(instance, ResolveArgument(property.PropertyType, args));
                }
            }
            foreach (MethodInfo method in info.Methods)
            {
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                    values[i] = ResolveArgument(parameters[i].ParameterType, args);
                Invoke(() => method.Invoke(instance, values));
            }
        }

        // an extra argument of a matching type (each used once), else a resolved one
        object ResolveArgument(Type type, List<object> args)
        {
            for (int i = 0; i < args.Count; i++)
            {
                if (type.IsInstanceOfType(args[i]))
                {
                    object arg = args[i];
                    args.RemoveAt(i);
                    return arg;
                }
            }
            return Resolve(type);
        }

        /// <summary>
        /// Rethrows the exception that the invoked constructor or method threw, unchanged, while
        /// Zenject wraps an exception from a constructor in its own exception that names the type.
        /// </summary>
        static object Invoke(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // ---- the context's start and end ----

        // creates the NonLazy bindings in declaration order
        internal void ResolveNonLazy()
        {
            foreach (Binding binding in _bindings.ToArray())
            {
                if (binding.NonLazy)
                    Provide(binding);
            }
        }

        // disposes, once, each instance made for a binding of IDisposable
        internal void DisposeAll()
        {
            if (_disposed)
                return;
            _disposed = true;
            List<object> done = new List<object>();
            foreach (Binding binding in _bindings.ToArray())
            {
                if (binding.ContractType != typeof(IDisposable))
                    continue;
                object instance = null;
                if (binding.Kind == BindingKind.Instance)
                    instance = binding.Instance;
                else if (binding.Single)
                    _singletons.TryGetValue(binding.ConcreteType, out instance);
                if (instance == null || done.Any(d => ReferenceEquals(d, instance)))
                    continue;
                done.Add(instance);
                ((IDisposable)instance).Dispose();
            }
        }

        sealed class InjectInfo
        {
            static readonly Dictionary<Type, InjectInfo> s_Cache = new Dictionary<Type, InjectInfo>();

            internal readonly List<MemberInfo> Members = new List<MemberInfo>();
            internal readonly List<MethodInfo> Methods = new List<MethodInfo>();

            internal static InjectInfo Get(Type type)
            {
                InjectInfo info;
                if (!s_Cache.TryGetValue(type, out info))
                {
                    info = new InjectInfo(type);
                    s_Cache[type] = info;
                }
                return info;
            }

            InjectInfo(Type type)
            {
                List<Type> hierarchy = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    hierarchy.Insert(0, t);
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (Type t in hierarchy)
                {
                    Members.AddRange(t.GetFields(flags).Where(f => f.IsDefined(typeof(InjectAttribute), false)));
                    Members.AddRange(t.GetProperties(flags).Where(p => p.IsDefined(typeof(InjectAttribute), false)));
                }
                foreach (Type t in hierarchy)
                {
                    Methods.AddRange(t.GetMethods(flags).Where(m => m.IsDefined(typeof(InjectAttribute), false)));
                }
            }
        }
    }
}
