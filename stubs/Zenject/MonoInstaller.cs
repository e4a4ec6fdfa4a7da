// Stand-in for Zenject's MonoInstallerBase and MonoInstaller<TDerived>: scene components whose InstallBindings fills their context's container.
using UnityEngine;

namespace Zenject
{
    public class MonoInstallerBase : MonoBehaviour
    {
        internal DiContainer m_Container;

        protected DiContainer Container
        {
            get { return m_Container; }
        }

        public virtual void InstallBindings()
        {
        }
    }

    public class MonoInstaller<TDerived> : MonoInstallerBase where TDerived : MonoInstaller<TDerived>
    {
    }
}
