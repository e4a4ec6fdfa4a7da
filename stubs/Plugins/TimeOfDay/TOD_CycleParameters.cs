// Stand-in for the time-of-day sky asset's cycle settings: the hour of the day (0-24).
using System;

[Serializable]
public class TOD_CycleParameters
{
    public float Hour;
}
