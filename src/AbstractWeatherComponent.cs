using UnityEngine;

// Base of the components the DayCycleManager drives: each update interval it hands them the day progress, then lets them push their shader values.
public abstract class AbstractWeatherComponent : MonoBehaviour
{
    public abstract void UpdateComponent(float dayProgress);

    public abstract void UpdateShaderProperties();
}
