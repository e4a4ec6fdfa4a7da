using UnityEngine;

// Base of the weather effects: the weather they show and the time in seconds they take to fade into it.
public abstract class AbstractWeatherEffect : AbstractWeatherComponent
{
    public SimpleWeather.WeatherType WeatherType;
    public float FadeTime = 1f;
}
