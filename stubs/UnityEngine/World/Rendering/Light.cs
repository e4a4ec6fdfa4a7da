// Engine stand-in: UnityEngine.Light, a light's settings; GetLights lists the live lights of a type.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LightType
    {
        Point = 2
    }

    public sealed class Light : Behaviour
    {
        [SerializeField]
        LightType m_Type = LightType.Point;
        [SerializeField]
        Color m_Color = Color.white;
        [SerializeField]
        float m_Intensity = 1f;

        public Light()
        {
            LiveComponents<Light>.Add(this);
        }

        public LightType type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public float intensity
        {
            get { return m_Intensity; }
            set { m_Intensity = value; }
        }

        // The enabled lights of that type on active objects, in the order they were made. Every
        // light here lights every layer, so layer selects nothing.
        public static Light[] GetLights(LightType type, int layer)
        {
            List<Light> result = new List<Light>();
            foreach (Light light in LiveComponents<Light>.Active())
            {
                if (light.enabled && light.m_Type == type)
                    result.Add(light);
            }
            return result.ToArray();
        }
    }
}
