/*
 * While enabled, fires the tip animator's Play trigger every time GoogleServicesManager raises
 * OnConnect; the bool state passed in is ignored.
 */
using GALMEZA.Services.PlayServices;
using UnityEngine;
using UnityEngine.UI;

public class SocialPanelUIController : MonoBehaviour {

    public Animator _tipAnimator;

    void OnEnable() {
        GoogleServicesManager.OnConnect += Play;
    }
    void OnDisable() {
        GoogleServicesManager.OnConnect -= Play;
    }

    public void Play(bool state) {
        _tipAnimator.SetTrigger("Play");
    }
}
