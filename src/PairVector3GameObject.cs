/*
 * Couples a spawn position with its spawned object and a ground object.
 */
using UnityEngine;

public struct PairVector3GameObject
{
    // Vector3 where the Gameobject go : spawned
    public Vector3 vector;
    public GameObject go;
    public GameObject ground;
}
