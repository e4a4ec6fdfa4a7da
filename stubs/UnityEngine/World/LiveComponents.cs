// Engine stand-in: the engine's own lists of live world components (colliders, lights, agents,
// rigidbodies, particle systems) that queries and frame work go through; cleared on Engine.Reset.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class LiveComponents<T> where T : Component
    {
        static readonly List<T> s_Items = new List<T>();

        static LiveComponents()
        {
            Engine.ResetHooks += () => s_Items.Clear();
        }

        internal static void Add(T item)
        {
            s_Items.Add(item);
        }

        // The live components whose GameObject is active in a scene, in the order they were made.
        internal static List<T> Active()
        {
            List<T> result = new List<T>(s_Items.Count);
            s_Items.RemoveAll(c => !c.IsAlive);
            foreach (T c in s_Items)
            {
                if (c.gameObject != null && c.gameObject.activeInHierarchy)
                    result.Add(c);
            }
            return result;
        }

        // Every live component, active or not (assets included).
        internal static List<T> All()
        {
            s_Items.RemoveAll(c => !c.IsAlive);
            return new List<T>(s_Items);
        }
    }
}
