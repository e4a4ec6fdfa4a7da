/*
 * Simpler singleton base, used by SceneLoader. Each instance registers itself on Awake, so the
 * last one awakened wins, and Instance falls back to a scene search when nothing is registered.
 * Destruction or application quit clears the reference.
 */
using UnityEngine;

/// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// To prevent that, add `protected T () {}` to your singleton class.
/// 
/// SCRIPT CASO PRECISE DE UM SINGLETON JÁ CORRETO E SEM PROBLEMAS;
/// OUTRA OPÇÃO É USAR O SingletonMonobehavior.cs presente na pasta
/// </summary>
namespace GALMEZA.Patterns
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        protected Singleton() { }

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(T)) as T;
                }

                return _instance;
            }
        }

        public static bool HasInstance
        {
            // This is the IsDestroyed test inverted: it reports only whether a reference is
            // currently held and does not search the scene.
            get { return !IsDestroyed; }
        }

        private static bool applicationIsQuitting = false;

        public static bool IsDestroyed
        {
            get { return _instance == null; }
        }

        public virtual void Awake()
        {
            _instance = this as T;
        }

        protected virtual void OnDestroy()
        {
            _instance = null;
            applicationIsQuitting = true;
        }

        protected virtual void OnApplicationQuit()
        {
            _instance = null;
            applicationIsQuitting = true;
        }
    }
}
