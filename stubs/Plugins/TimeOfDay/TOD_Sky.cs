// Stand-in for the time-of-day sky asset's TOD_Sky component: plain state for the time of day,
// fog mode and quality settings the game sets; nothing is drawn and the hour does not advance
// by itself (the game's day cycle sets it).
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
    /// <summary>The active sky in the loaded scenes, or null.</summary>
    public static TOD_Sky Instance
    {
        get { return FindObjectOfType<TOD_Sky>(); }
    }

    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
    public TOD_FogParameters Fog = new TOD_FogParameters();
    public TOD_CloudQualityType CloudQuality;
    public TOD_MeshQualityType MeshQuality;
}
