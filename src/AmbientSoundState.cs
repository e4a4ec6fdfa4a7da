/*
 * Fixes each background sound's number explicitly, from Ocean 0 to Underwater 4.
 */
using UnityEngine;

/// <summary>
/// Флаги фонового звука
/// </summary>
public enum AmbientSoundState
{
    Ocean=0,
    Beach=1,
    Jungle=2,
    Meadow=3,
    Underwater=4
}
