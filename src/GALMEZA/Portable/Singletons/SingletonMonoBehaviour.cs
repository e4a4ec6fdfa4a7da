/*
 * Generic component base that keeps a static reference to one instance of T and finds it lazily in
 * the scene if it is not yet set. Awake decides what happens when a second instance appears,
 * optionally keeps the object across scene loads, and then calls OnAwake. OnDestroy clears the
 * reference and calls OnReleaseResource, so subclasses set up and tear down through those two
 * hooks.
 */
namespace GALMEZA.Portable.Singletons
{
    using UnityEngine;

    /// <summary>
    /// SingletonMonoBehaviour Pattern Class
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : Component
    {
        /// <summary>
        /// When true, a newer instance replaces the registered one; when false, the newcomer
        /// removes itself. The flag also decides whether the first instance registers itself at
        /// all.
        /// </summary>
        public bool Singleton = true;
        public bool DontDestroy;

        private static T _instance;
        private static bool _isDestroyed = false;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                return _instance;
            }
            set => _instance = value;
        }

        public static bool HasInstance { get => _instance != null; }

        public virtual void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Debug.LogWarning("[" + typeof(T).Name + "] Multiple Singletons!");
                if (Singleton)
                {
                    Debug.LogWarning("[" + typeof(T).Name + "] Singleton: Set New!");
                    // Only the old component is destroyed, not its GameObject.
                    Destroy(_instance);
                    _instance = this as T;
                    if (Application.isPlaying)
                    {
                        if (DontDestroy)
                        {
                            DontDestroyOnLoad(this.gameObject);
                        }
                    }
                    this.OnAwake();
                }
                else
                {
                    Debug.LogWarning("[" + typeof(T).Name + "] Singleton: Destroy Copy!");
                    Destroy(this);
                }
            }
            else
            {
                if (Singleton)
                {
                    _instance = this as T;
                }
                if (Application.isPlaying)
                {
                    if (DontDestroy)
                    {
                        DontDestroyOnLoad(this.gameObject);
                    }
                }
                this.OnAwake();
            }
        }

        public virtual void OnDestroy()
        {
            // The registered instance being destroyed clears the shared reference, so the next Instance read
            // searches the scene again.
            _isDestroyed = true;
            if (_instance == this)
            {
                _instance = null;
            }

            OnReleaseResource();
        }

        /// <summary>
        /// Criar objeto ou script para gerenciar algo; 
        /// </summary>
        protected virtual void OnAwake() { }

        /// <summary>
        /// Destruir/resetar valores criados em OnAwake (Função generica);
        /// </summary>
        protected virtual void OnReleaseResource() { }
    }
}
