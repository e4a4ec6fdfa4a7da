/*
 * Derives from Singleton<PostProcessManager> and exposes a PostProcessVolume reference for other
 * code.
 */
using GALMEZA.Patterns;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostProcessManager : Singleton<PostProcessManager>
{
    public PostProcessVolume _stealthVolume;
    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }
}
