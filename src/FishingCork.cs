/*
 * Holds trail and line renderer references plus speed and gravity values; it has no behaviour of
 * its own.
 */
using UnityEngine;

public class FishingCork : MonoBehaviour
{
    public TrailRenderer _trail;
    public LineRenderer _line;
    public float speed = 0.75f;
    public float gravity = 0.1f;
}
