// Engine stand-in: UnityEngine.QualitySettings and RenderSettings, the settings the game changes,
// kept as plain values (back to their defaults on Engine.Reset).
namespace UnityEngine
{
    public static class QualitySettings
    {
        static readonly string[] s_Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int s_Level = s_Names.Length - 1;

        static QualitySettings()
        {
            Engine.ResetHooks += () => s_Level = s_Names.Length - 1;
        }

        public static void SetQualityLevel(int index)
        {
            // Only stores the level, while Unity also applies that level's quality settings.
            s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1);
        }
    }

    public static class RenderSettings
    {
        static bool s_Fog;
        static Color s_FogColor;
        static float s_FogDensity;
        static Color s_AmbientLight;

        static RenderSettings()
        {
            Defaults();
            Engine.ResetHooks += Defaults;
        }

        /// <summary>
        /// Fixed starting values, where Unity takes these from the active scene's lighting
        /// settings.
        /// </summary>
        static void Defaults()
        {
            s_Fog = false;
            s_FogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            s_FogDensity = 0.01f;
            s_AmbientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        }

        public static bool fog
        {
            get { return s_Fog; }
            set { s_Fog = value; }
        }

        public static Color fogColor
        {
            get { return s_FogColor; }
            set { s_FogColor = value; }
        }

        public static float fogDensity
        {
            get { return s_FogDensity; }
            set { s_FogDensity = value; }
        }

        public static Color ambientLight
        {
            get { return s_AmbientLight; }
            set { s_AmbientLight = value; }
        }
    }
}
