/*
 * Registers this fire with the PointLightManager while enabled and unregisters it when disabled;
 * ExecuteInEditMode makes this also happen in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameFire : MonoBehaviour
{

    public Light _light;

    /// <summary>
    /// Fills _light from this object first, then from its children if none is found.
    /// </summary>
    void Reset()
    {
        if (!_light)
        {
            _light = GetComponent<Light>();
        }

        if (!_light)
        {
            _light = GetComponentInChildren<Light>();
        }
    }

    void OnEnable()
    {
        GALMEZA.Patterns.Singleton<PointLightManager>.Instance.Register(this);
    }

    void OnDisable()
    {
        GALMEZA.Patterns.Singleton<PointLightManager>.Instance.UnRegister(this);
    }

}
