// Stand-in for the Android native plugin's SA.Common.Pattern.Singleton<T>: a service component whose
// Instance finds the one in the scene or, if there is none, creates it on a GameObject kept across loads.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_Instance;

        public static T Instance
        {
            get
            {
                if (!s_Instance)
                {
                    s_Instance = FindObjectOfType<T>();
                    if (!s_Instance)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        s_Instance = go.AddComponent<T>();
                    }
                }

                return s_Instance;
            }
        }
    }
}
