/// <summary>
/// Option enums for the day/night sky system: ambient light source, cloud quality and coverage,
/// color range and space, fog, mesh and sky quality, moon and star placement, reflections and
/// weather. Most start at 0 with a None, Auto, Custom or lowest setting, so default values select
/// it.
/// </summary>
public enum TOD_AmbientType
{
    None = 0,
    Color = 1,
    Gradient = 2,
    Spherical = 3
}

public enum TOD_CloudQualityType
{
    Fastest = 0,
    Density = 1,
    Bumped = 2
}

public enum TOD_CloudType
{
    Custom = 0,
    None = 1,
    Few = 2,
    Scattered = 3,
    Broken = 4,
    Overcast = 5
}

public enum TOD_ColorRangeType
{
    Auto = 0,
    HDR = 1,
    LDR = 2
}

public enum TOD_ColorSpaceType
{
    Auto = 0,
    Linear = 1,
    Gamma = 2
}

public enum TOD_FogType
{
    None = 0,
    Color = 1,
    Directional = 2,
    Distance = 3,
    Both = 4
}

public enum TOD_MeshQualityType
{
    Low = 0,
    Medium = 1,
    High = 2
}

public enum TOD_MoonPositionType
{
    OppositeToSun = 0,
    Realistic = 1
}

public enum TOD_ReflectionType
{
    None = 0,
    Cubemap = 1
}

public enum TOD_SkyQualityType
{
    PerVertex = 0,
    PerPixel = 1
}

public enum TOD_StarsPositionType
{
    Static = 0,
    Rotating = 1
}

public enum TOD_WeatherType
{
    Custom = 0,
    Clear = 1,
    Storm = 2,
    Dust = 3,
    Fog = 4
}
