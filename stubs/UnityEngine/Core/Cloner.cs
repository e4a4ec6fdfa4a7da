// Engine stand-in: what Object.Instantiate does. The clone of a GameObject gets new components
// whose serialized fields (public or [SerializeField], not [NonSerialized]) are copied from the
// original: lists, arrays and [Serializable] classes deeply, references to objects inside the
// cloned hierarchy pointing at their clones, other references kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
                return CloneAsset(original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject clone;
            Engine.BeginBuild();
            try
            {
                clone = CreateTree(go, map, go.m_IsAsset);
                clone.name = go.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component src && !(src is Transform))
                        CopyFields(src, pair.Value, map, 0);
                }
                Transform t = clone.transform;
                Transform srcT = go.transform;
                if (parent != null)
                {
                    t.SetParent(parent, false);
                    if (worldSpace && !position.HasValue)
                    {
                        t.position = srcT.position;
                        t.rotation = srcT.rotation;
                    }
                }
                if (position.HasValue)
                    t.position = position.Value;
                if (rotation.HasValue)
                    t.rotation = rotation.Value;
            }
            finally
            {
                Engine.EndBuild(new GameObject[0]);
            }
            Engine.RefreshActivation(clone);
            return map[original];
        }

        static GameObject CreateTree(GameObject src, Dictionary<Object, Object> map, bool fromAsset)
        {
            GameObject copy = new GameObject(src.name);
            copy.m_ActiveSelf = src.m_ActiveSelf;
            copy.layer = src.layer;
            copy.tag = src.tag;
            map[src] = copy;
            if (src.m_Transform is RectTransform && !(copy.m_Transform is RectTransform))
                copy.AddComponent(typeof(RectTransform));
            copy.m_Transform.CopyStateFrom(src.m_Transform);
            map[src.m_Transform] = copy.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || !c.IsAlive)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_GameObject = copy;
                copy.m_Components.Add(cc);
                Engine.OnComponentAdded(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject cc = CreateTree(child.m_GameObject, map, fromAsset);
                cc.m_Transform.m_Parent = copy.m_Transform;
                copy.m_Transform.m_Children.Add(cc.m_Transform);
                cc.MoveToScene(null);
            }
            return copy;
        }

        static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance) { { original, copy } };
            CopyFields(original, copy, map, 0);
            copy.name = original.name + "(Clone)";
            (copy as ScriptableObject)?.OnCreated();
            return copy;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields.Of(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth + 1));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
                return null;
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || depth > 10)
                return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            // A field whose class lacks [Serializable] keeps the original's very object, shared by
            // original and clone, while Unity's serializer skips such a field and leaves the clone
            // whatever its constructor gives.
            if (!type.IsSerializable || type.Namespace == "UnityEngine" && type.IsValueType)
                return value;
            // The copy takes the value's runtime type, so a subclass stored in a field of its base
            // type survives, where Unity's serializer (outside [SerializeReference]) rebuilds it
            // as the declared field type.
            object clone = type.IsValueType ? value : CreateLike(type, value);
            if (type.IsValueType)
            {
                object boxed = value;
                foreach (FieldInfo f in SerializedFields.Of(type))
                    f.SetValue(boxed, CopyValue(f.GetValue(value), map, depth + 1));
                return boxed;
            }
            CopyFields(value, clone, map, depth);
            return clone;
        }

        static object CreateLike(Type type, object value)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();

            public bool Equals(Object x, Object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(Object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
