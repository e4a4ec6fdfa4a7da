/*
 * Turns global fog on or off while this camera renders, then restores the scene-wide fog setting
 * afterwards.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraFogLayer : MonoBehaviour
{
    public bool EnableFog = true;

    bool _previousFogState;
    private void OnPreRender()
    {
        _previousFogState = RenderSettings.fog;
        RenderSettings.fog = EnableFog;
    }

    private void OnPostRender()
    {
        RenderSettings.fog = _previousFogState;
    }
}
