// Engine stand-in: UnityEngine.Shader. Find gives one shader object per name; the global shader
// values the game sets are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, float[]> s_FloatArrays = new Dictionary<string, float[]>();
        static readonly Dictionary<string, Vector4[]> s_VectorArrays = new Dictionary<string, Vector4[]>();
        static readonly HashSet<string> s_Keywords = new HashSet<string>();
        static int s_GlobalMaximumLOD = int.MaxValue;

        static Shader()
        {
            Engine.ResetHooks += () =>
            {
                s_FloatArrays.Clear();
                s_VectorArrays.Clear();
                s_Keywords.Clear();
                s_GlobalMaximumLOD = int.MaxValue;
            };
        }

        Shader()
        {
        }

        public static Shader Find(string name)
        {
            if (name == null)
                return null;
            Shader shader;
            // Makes a shader for any name, where Unity's Find returns null when no shader of that
            // name is available.
            if (!s_Shaders.TryGetValue(name, out shader) || !shader)
            {
                shader = new Shader { name = name };
                s_Shaders[name] = shader;
            }
            return shader;
        }

        public static int globalMaximumLOD
        {
            get { return s_GlobalMaximumLOD; }
            set { s_GlobalMaximumLOD = value; }
        }

        public static void SetGlobalFloatArray(string name, float[] values)
        {
            s_FloatArrays[name] = (float[])values.Clone();
        }

        public static void SetGlobalVectorArray(string name, Vector4[] values)
        {
            s_VectorArrays[name] = (Vector4[])values.Clone();
        }

        public static void EnableKeyword(string keyword)
        {
            s_Keywords.Add(keyword);
        }

        public static void DisableKeyword(string keyword)
        {
            s_Keywords.Remove(keyword);
        }
    }
}
