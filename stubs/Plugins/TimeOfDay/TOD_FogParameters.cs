// Stand-in for the time-of-day sky asset's fog settings: the fog mode.
using System;

[Serializable]
public class TOD_FogParameters
{
    public TOD_FogType Mode;
}
