// Engine stand-in: UnityEngine.Material. Its shader, named property values and keywords are kept;
// a copy made from another material starts with all of them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField]
        Shader m_Shader;
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            name = "";
            m_Shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            m_Shader = source.m_Shader;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
            m_Keywords = new HashSet<string>(source.m_Keywords);
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        // colors and vectors share one store, as in Unity
        public void SetColor(string name, Color value)
        {
            // The colour is stored unchanged here, while Unity converts it to linear values when
            // the project uses linear colour space, which SetVector does not.
            m_Vectors[name] = value;
        }

        public void SetVector(string name, Vector4 value)
        {
            m_Vectors[name] = value;
        }

        public Vector4 GetVector(string name)
        {
            Vector4 value;
            return m_Vectors.TryGetValue(name, out value) ? value : Vector4.zero;
        }

        public void EnableKeyword(string keyword)
        {
            m_Keywords.Add(keyword);
        }

        public void DisableKeyword(string keyword)
        {
            m_Keywords.Remove(keyword);
        }

        public bool IsKeywordEnabled(string keyword)
        {
            return m_Keywords.Contains(keyword);
        }
    }
}
