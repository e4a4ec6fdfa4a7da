/*
 * Keeps scene fog on and sets its density and colour from the current weather or from the
 * underwater state that Swiming's OnUnderwaterChange event reports. Above water, each
 * UpdateComponent call eases density toward a fixed target for each weather type. Underwater,
 * density stays at UnderwaterDensity and the colour follows m_UnderwaterGradient over the day,
 * applied in UpdateShaderProperties.
 */
using UnityEngine;

public class SimpleFog : AbstractWeatherEffect
{

    public Gradient m_UnderwaterGradient;
    [Header("Underwater")]
    public bool IsUnderwater;
    public Color UnderwaterColor;
    public GameObject UnderwaterFogReciver;

    public float UnderwaterDensity = 0.17F;
    // Use this for initialization
    public void Start()
    {
        RenderSettings.fog = true;
    }

    private void OnEnable()
    {
        Swiming.OnUnderwaterChange += SetUnderwater;
    }

    private void OnDisable()
    {
        Swiming.OnUnderwaterChange -= SetUnderwater;
    }

    private void SetUnderwater(bool state)
    {
        RenderSettings.fog = true;
        IsUnderwater = state;
        UnderwaterFogReciver.SetActive(state);

        TOD_Sky.Instance.Fog.Mode = state ? TOD_FogType.Distance : TOD_FogType.Both;

        // Leaving the water passes 1 to UpdateFog, so density snaps to the weather target instead
        // of easing.
        if (IsUnderwater) RenderSettings.fogDensity = UnderwaterDensity;
        else UpdateFog(1);
    }

    public override void UpdateComponent(float dayProgress)
    {
        if (!IsUnderwater)
        {
            // Each call closes Time.deltaTime/FadeTime of the gap: with FadeTime 2 and a 0.02 s
            // frame that is 1% per frame. Lerp clamps, so a frame longer than FadeTime jumps to
            // the target.
            UpdateFog(Time.deltaTime / FadeTime);
            return;
        }

        UnderwaterColor = m_UnderwaterGradient.Evaluate(dayProgress);
    }

    private void UpdateFog(float progress)
    {
        // Weather types without a case leave density unchanged.
        switch (WeatherType)
        {
            case SimpleWeather.WeatherType.Clear:
                RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, 0.005f, progress);
                break;
            case SimpleWeather.WeatherType.Cloudy:
                RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, 0.01f, progress);
                break;

            case SimpleWeather.WeatherType.LightRain:
                RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, 0.02f, progress);
                break;
                
            case SimpleWeather.WeatherType.HeavyRain:
                RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, 0.03f, progress);
                break;
            
            case SimpleWeather.WeatherType.Foggy:
                RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, 0.04f, progress);
                break;
        }
    }

    public override void UpdateShaderProperties()
    {
        if (IsUnderwater) RenderSettings.fogColor = UnderwaterColor;
    }
}
