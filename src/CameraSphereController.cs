/*
 * Keeps this object exactly Radius from the target each frame, along its current direction from
 * it.
 */
using UnityEngine;

public class CameraSphereController : MonoBehaviour
{
    public Transform _target;
    public float Radius = 3f;

    void Update()
    {
        transform.position = _target.position + (transform.position - _target.position).normalized * Radius;
    }

}
