/*
 * Play button handler: unless a new game is starting, it calls the advertise caller, then starts
 * loading GameScene asynchronously.
 */
using GALMEZA.Plugins.Advertise.Common;
using GALMEZA.Reusable.SceneLoader;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuUIController : MonoBehaviour {
    [SerializeField]
    AdvertiseCaller _advertise;

    public void Play() {
        if (!GlobalGameManager.IsNewGame)
            _advertise.Call();
        GALMEZA.Patterns.Singleton<SceneLoader>.Instance.LoadSceneAsync("GameScene");
    }
}
