/*
 * Buttons for the Google Play friends scene: send one gift request with the configured icon and
 * item id, open the request inbox, and exit by unloading the scene named by SCENE_NAME.
 */
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayServicesUIController : UIControllerParent
{
    public const string SCENE_NAME = "GoogleFriends";

    [SerializeField] string _id = "ITEM_ID";
    [SerializeField] Texture2D _icon;

    public void SendGiftRequest()
    {
        GooglePlayManager.Instance.SendGiftRequest(GPGameRequestType.TYPE_GIFT, 1, _icon, "Here is some pie", _id);
    }

    public void OpenInbox()
    {
        GooglePlayManager.Instance.ShowRequestsAccepDialog();
    }

    public void Exit()
    {
        SceneManager.UnloadSceneAsync(SCENE_NAME);
    }
}
