using UnityEngine;

// The weather of the scene; its kinds are what the weather effects switch on.
public class SimpleWeather : MonoBehaviour
{
    public enum WeatherType
    {
        Clear,
        Cloudy,
        LightRain,
        HeavyRain,
        Foggy
    }
}
