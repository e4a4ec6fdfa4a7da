// Engine stand-in: UnityEngine.JsonUtility, with the engine serializer's rules: public fields and
// [SerializeField] private fields of serializable types (primitives, enums as numbers, strings,
// [Serializable] classes and structs, engine value structs, arrays and List<> of these); no
// properties, no dictionaries. A null string/array/list/class field is written as ""/[]/[]/an object
// of defaults; reading ignores unknown names and leaves fields missing from the text as they are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's JsonUtility, this stub has no FromJsonOverwrite. FromJson fills a freshly
    /// made object from Create and cannot write into an existing one.
    /// </summary>
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter w = new JsonTextWriter(text))
            {
                w.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                w.Indentation = 4;
                Type type = obj.GetType();
                if (type.IsPrimitive || type.IsEnum || obj is string || SerializedFields.IsCollection(type))
                {
                    w.WriteStartObject();
                    w.WriteEndObject();
                }
                else
                {
                    WriteObject(w, type, obj, 0);
                }
            }
            return text.ToString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            if (type == null)
                throw new ArgumentNullException("type");
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || SerializedFields.IsCollection(type) || type.IsAbstract || type.IsInterface)
                throw new ArgumentException("JSON must represent an object type.");
            JObject root = Parse(json);
            return ReadObject(root, type, Create(type), 0);
        }

        static JObject Parse(string json)
        {
            JToken token;
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    token = JToken.ReadFrom(reader);
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            JObject obj = token as JObject;
            if (obj == null)
                throw new ArgumentException("JSON must represent an object type.");
            return obj;
        }

        // ---- which fields ----

        // the fields of the script: the engine's own object classes hold none of them
        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (!s_Fields.TryGetValue(type, out fields))
            {
                fields = Array.FindAll(SerializedFields.Of(type), f => !(typeof(Object).IsAssignableFrom(f.DeclaringType) && f.DeclaringType.Assembly == typeof(Object).Assembly));
                s_Fields[type] = fields;
            }
            return fields;
        }

        static object Create(Type type)
        {
            if (type.IsValueType)
                return Activator.CreateInstance(type);
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        // ---- writing ----

        static void WriteObject(JsonWriter w, Type type, object value, int depth)
        {
            w.WriteStartObject();
            if (depth <= MaxDepth)
            {
                if (value == null)
                    value = Create(type);
                foreach (FieldInfo f in Fields(type))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.FieldType, f.GetValue(value), depth + 1);
                }
            }
            w.WriteEndObject();
        }

        static void WriteValue(JsonWriter w, Type type, object value, int depth)
        {
            if (type == typeof(string))
                w.WriteValue((string)value ?? "");
            else if (type.IsEnum)
                w.WriteValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (type == typeof(char))
                w.WriteValue((int)(char)value);
            else if (type.IsPrimitive)
                w.WriteValue(value);
            else if (typeof(Object).IsAssignableFrom(type))
            {
                Object o = value as Object;
                w.WriteStartObject();
                w.WritePropertyName("instanceID");
                w.WriteValue(o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (SerializedFields.IsCollection(type))
            {
                Type element = SerializedFields.ElementType(type);
                w.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                        WriteValue(w, element, item, depth);
                }
                w.WriteEndArray();
            }
            else
                WriteObject(w, type, value, depth);
        }

        // ---- reading ----

        static object ReadObject(JObject json, Type type, object target, int depth)
        {
            if (depth > MaxDepth)
                return target;
            if (target == null)
                target = Create(type);
            foreach (FieldInfo f in Fields(type))
            {
                JToken token;
                if (!json.TryGetValue(f.Name, StringComparison.Ordinal, out token))
                    continue;
                f.SetValue(target, ReadValue(token, f.FieldType, f.GetValue(target), depth + 1));
            }
            return target;
        }

        // the value of one field from its JSON; what does not fit keeps the field's value
        static object ReadValue(JToken token, Type type, object current, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return current;
            if (SerializedFields.IsCollection(type))
            {
                JArray array = token as JArray;
                if (array == null)
                    return current;
                Type element = SerializedFields.ElementType(type);
                IList items = type.IsArray ? Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = ReadValue(array[i], element, DefaultOf(element), depth);
                    if (type.IsArray)
                        items[i] = item;
                    else
                        items.Add(item);
                }
                return items;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
                return ReadPrimitive(token as JValue, type, current);
            JObject obj = token as JObject;
            if (obj == null)
                return current;
            return ReadObject(obj, type, current, depth);
        }

        static object DefaultOf(Type type)
        {
            if (type == typeof(string))
                return "";
            if (type.IsValueType || typeof(Object).IsAssignableFrom(type) || SerializedFields.IsCollection(type))
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            return Create(type);
        }

        static object ReadPrimitive(JValue token, Type type, object current)
        {
            if (token == null || token.Value == null)
                return current;
            object raw = token.Value;
            try
            {
                if (type == typeof(string))
                    return raw is string s ? s : Convert.ToString(raw, CultureInfo.InvariantCulture);
                if (type == typeof(bool))
                    return raw is bool b ? b : Convert.ToBoolean(raw, CultureInfo.InvariantCulture);
                if (type.IsEnum)
                    return Enum.ToObject(type, Convert.ToInt64(raw, CultureInfo.InvariantCulture));
                if (type == typeof(char))
                    return raw is string c && c.Length == 1 ? c[0] : (char)Convert.ToInt32(raw, CultureInfo.InvariantCulture);
                return Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return current;
            }
        }
    }
}
