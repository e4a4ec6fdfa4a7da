using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Render resolution as a share of the screen's own: a slider sets the share, and with auto
/// resolution on the screen keeps its own resolution.
/// </summary>
public class ResolutionManager : SingletonMonoBehaviour<ResolutionManager>
{
    public static bool IsAutoEnabled;

    private int _nativeWidth;
    private int _nativeHeight;

    protected override void OnAwake()
    {
        _nativeWidth = Screen.width;
        _nativeHeight = Screen.height;
    }

    public void UpdateResolution(Slider slider)
    {
        float share = IsAutoEnabled ? 1f : slider.value;
        Screen.SetResolution(Mathf.RoundToInt(_nativeWidth * share), Mathf.RoundToInt(_nativeHeight * share), true);
    }
}
