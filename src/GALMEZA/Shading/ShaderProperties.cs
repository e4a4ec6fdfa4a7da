using UnityEngine;

namespace GALMEZA.Shading
{
    /// <summary>
    /// The game's global shader settings: the shader level of detail and global keywords.
    /// </summary>
    public class ShaderProperties
    {
        private static ShaderProperties _instance;

        public static ShaderProperties Instance
        {
            get { return _instance ?? (_instance = new ShaderProperties()); }
        }

        public void SetShaderLOD(int lod)
        {
            Shader.globalMaximumLOD = lod;
        }

        public static void SetKeyword(string keyword, bool state)
        {
            if (state)
            {
                Shader.EnableKeyword(keyword);
            }
            else
            {
                Shader.DisableKeyword(keyword);
            }
        }
    }
}
