// Stand-in for Zenject's SceneContext: on Awake it runs its installers, creates the NonLazy bindings and injects
// every MonoBehaviour of its scene; a context started while another lives resolves through the latest such one.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        static readonly List<SceneContext> s_Live = new List<SceneContext>();

        static SceneContext()
        {
            // Real Zenject parents a scene's container to the ProjectContext's by default; this
            // stub has no ProjectContext and nests each new context under the latest live one
            // instead.
            Engine.ResetHooks += () => s_Live.Clear();
        }

        [SerializeField]
        List<MonoInstallerBase> _monoInstallers = new List<MonoInstallerBase>();

        DiContainer _container;

        public IEnumerable<MonoInstallerBase> Installers
        {
            get { return _monoInstallers; }
            set { _monoInstallers = value.ToList(); }
        }

        public DiContainer Container
        {
            get { return _container; }
        }

        void Awake()
        {
            SceneContext parent = s_Live.LastOrDefault(c => c && c != this);
            _container = new DiContainer(parent != null ? parent._container : null);
            s_Live.Add(this);

            List<MonoBehaviour> sceneBehaviours = new List<MonoBehaviour>();
            foreach (GameObject root in gameObject.scene.GetRootGameObjects())
            {
                foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    if (behaviour != this)
                        sceneBehaviours.Add(behaviour);
                }
            }
            foreach (MonoBehaviour behaviour in sceneBehaviours)
                _container.QueueForInject(behaviour);

            foreach (ZenjectBinding binding in sceneBehaviours.OfType<ZenjectBinding>())
            {
                foreach (Component component in binding.Components)
                {
                    if (component != null)
                        _container.BindInstance(component.GetType(), component);
                }
            }

            foreach (MonoInstallerBase installer in _monoInstallers)
            {
                installer.m_Container = _container;
                installer.InstallBindings();
            }

            _container.ResolveNonLazy();
            _container.FlushInjectQueue();
        }

        void OnDestroy()
        {
            s_Live.Remove(this);
            _container?.DisposeAll();
        }
    }
}
