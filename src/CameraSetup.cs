/*
 * Singleton that holds three camera references for other code to read; Start is empty.
 */
using GALMEZA.Patterns;
using UnityEngine;

public class CameraSetup : Singleton<CameraSetup>
{
    public Camera TPCamera;
    public Camera FPCamera;
    public Camera NPCamera;

	void Start ()
    {
    }
}
