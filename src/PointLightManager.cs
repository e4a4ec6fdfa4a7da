/*
 * Feeds up to four scene point lights to shaders as global arrays while at least one registered
 * GameFire exists. Register and UnRegister keep the fire list, switch the PG_VERTEXLIGHT_ON
 * keyword through IsActive, and refresh the cached point light array. Update then pushes the
 * color, position and intensity of each light every frame. The class also runs in edit mode.
 */
using UnityEngine;
using GALMEZA.Patterns;
using GALMEZA.Shading;

[ExecuteInEditMode]
public class PointLightManager : Singleton<PointLightManager> {

    [SerializeField]
    bool _isActive = false;

    [SerializeField]
    private System.Collections.Generic.List<GameFire> _activeFires;

    [SerializeField]
    Light[] _allLights;

    Vector4[] custom_VertexLightColor = new Vector4[4];
    float[] custom_4LightPosX0 = new float[4];
    float[] custom_4LightPosY0 = new float[4];
    float[] custom_4LightPosZ0 = new float[4];
    float[] custom_4LightAtten0 = new float[4];


    public bool IsActive
    {
        get { return _isActive; }
        private set
        {
            // The keyword is sent to shaders only when the state actually flips, not on every
            // registration.
            if (value != _isActive)
            {
                _isActive = value;
                ShaderProperties.SetKeyword("PG_VERTEXLIGHT_ON", _isActive);
            }
        }
    }
    

    void Update()
    {
        if (IsActive)
        {
            SetShader();
        }
    }

    public void Register(GameFire fire)
    {
        if (!_activeFires.Contains(fire))
        {
            _activeFires.Add(fire);
            // The fire's light is made a point light before the lights are queried again, so it is
            // included in the point light results.
            fire._light.type = LightType.Point;
            IsActive = (_activeFires.Count > 0);
            _allLights = Light.GetLights(LightType.Point, -1);
        }
    }

    public void UnRegister(GameFire fire)
    {
        // Removing a fire that is not in the list changes nothing, but the state and light cache
        // are still refreshed.
        _activeFires.Remove(fire);
        IsActive = (_activeFires.Count > 0);
        _allLights = Light.GetLights(LightType.Point, -1);
    }

    /// <summary>
    /// Only the first four lights in array order are used. Slots with no light are zeroed so a
    /// removed light leaves no stale values; with two lights, slots 0 and 1 are filled and slots 2
    /// and 3 are zero. Intensity goes into the atten array.
    /// </summary>
    public void SetShader()
    {
        for (int i = 0; i < 4; i++)
        {
            if (i < _allLights.Length)
            {
                custom_VertexLightColor[i] = _allLights[i].color;
                custom_4LightPosX0[i] = _allLights[i].transform.position.x;
                custom_4LightPosY0[i] = _allLights[i].transform.position.y;
                custom_4LightPosZ0[i] = _allLights[i].transform.position.z;
                custom_4LightAtten0[i] = _allLights[i].intensity;
            }
            else
            {
                custom_VertexLightColor[i] = Vector4.zero;
                custom_4LightPosX0[i] = 0;
                custom_4LightPosY0[i] = 0;
                custom_4LightPosZ0[i] = 0;
                custom_4LightAtten0[i] = 0;
            }
        }
        Shader.SetGlobalVectorArray("custom_VertexLightColor", custom_VertexLightColor);
        Shader.SetGlobalFloatArray("custom_4LightPosX0", custom_4LightPosX0);
        Shader.SetGlobalFloatArray("custom_4LightPosY0", custom_4LightPosY0);
        Shader.SetGlobalFloatArray("custom_4LightPosZ0", custom_4LightPosZ0);
        Shader.SetGlobalFloatArray("custom_4LightAtten0", custom_4LightAtten0);
    }
}
