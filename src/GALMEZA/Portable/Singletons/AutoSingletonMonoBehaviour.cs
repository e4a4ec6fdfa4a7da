/*
 * Singleton component base whose Instance is never missing: it finds the live T in the scenes, or,
 * when there is none, creates a GameObject holding a new T. The first instance to wake registers
 * itself, a later copy removes itself, and DontDestroy keeps the object across scene loads.
 */
namespace GALMEZA.Portable.Singletons
{
    using UnityEngine;

    public class AutoSingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public virtual bool DontDestroy { get; set; }

        public static bool HasInstance
        {
            get { return _instance != null; }
        }

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                // An abstract T (AdvertisementManager) can only be found, not created.
                if (_instance == null && !typeof(T).IsAbstract)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }

        public virtual void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(this);
                return;
            }
            _instance = this as T;
            if (DontDestroy)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
    }
}
