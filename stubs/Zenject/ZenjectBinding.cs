// Stand-in for Zenject's ZenjectBinding: binds the given components of its scene, each to its own type, in the scene's context.
using UnityEngine;

namespace Zenject
{
    public class ZenjectBinding : MonoBehaviour
    {
        [SerializeField]
        Component[] _components = new Component[0];

        public Component[] Components
        {
            get { return _components; }
            set { _components = value; }
        }
    }
}
