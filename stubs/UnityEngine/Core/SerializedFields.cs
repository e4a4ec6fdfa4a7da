// Engine stand-in: Unity's serialization rules, shared by Instantiate and JsonUtility. A field is
// kept when it is public or [SerializeField], not readonly or [NonSerialized], and of a type Unity
// serializes: primitives, enums, strings, UnityEngine.Object references, the engine's value types,
// [Serializable] classes and structs, and one-dimensional arrays or Lists of those.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // the kept fields of type, base classes first
        internal static FieldInfo[] Of(Type type)
        {
            FieldInfo[] fields;
            if (s_Fields.TryGetValue(type, out fields))
                return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                int at = 0;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized)
                        continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                        continue;
                    if (IsSerializable(f.FieldType))
                        list.Insert(at++, f);
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        internal static bool IsCollection(Type t)
        {
            return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        internal static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        }

        internal static bool IsSerializable(Type t)
        {
            if (IsCollection(t))
            {
                Type e = ElementType(t);
                return !IsCollection(e) && (!t.IsArray || t.GetArrayRank() == 1) && IsSerializable(e);
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsAbstract || t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t))
                return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System"))
                return false;
            return t.IsSerializable || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        // Unity's deserialization leaves no serialized field null: a string is empty, an array or List
        // holds nothing, a [Serializable] class is a new instance. Scene and prefab objects come from it.
        internal static void FillNulls(object obj, int depth)
        {
            if (depth > 7)
                return;
            foreach (FieldInfo f in Of(obj.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsValueType || typeof(Object).IsAssignableFrom(t) || f.GetValue(obj) != null)
                    continue;
                if (t == typeof(string))
                    f.SetValue(obj, "");
                else if (t.IsArray)
                    f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    object value = Activator.CreateInstance(t, true);
                    if (!IsCollection(t))
                        FillNulls(value, depth + 1);
                    f.SetValue(obj, value);
                }
            }
        }
    }
}
