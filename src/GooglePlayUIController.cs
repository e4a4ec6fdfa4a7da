/*
 * Shows the signed-in player's avatar on an Image and refreshes it whenever player data arrives.
 * An icon that is already loaded is shown at once; otherwise SetIcon waits for the small photo.
 * With no Image assigned, nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GooglePlayUIController : MonoBehaviour
{
    public Image image;

    private GooglePlayerTemplate listenedPlayer;

    public void Initialize()
    {

    }

    void OnEnable()
    {
        ListenPlayer(GooglePlayManager.Instance.player);
        GooglePlayManager.OnPlayerDataRecived += ListenPlayer;
    }

    void OnDisable()
    {
        GooglePlayManager.OnPlayerDataRecived -= ListenPlayer;
        if (listenedPlayer != null)
        {
            listenedPlayer.SmallPhotoLoaded -= SetIcon;
            listenedPlayer = null;
        }
    }

    void ListenPlayer(GooglePlayerTemplate googlePlayerTemplate)
    {
        if (!image)
        {
            return;
        }

        if (googlePlayerTemplate != null)
        {
            if (googlePlayerTemplate.icon != null)
            {
                image.sprite = GooglePlayManager.Instance.player.icon.ToSprite();
                image.enabled = true;
            }
            else
            {
                if (listenedPlayer != null)
                {
                    listenedPlayer.SmallPhotoLoaded -= SetIcon;
                }
                listenedPlayer = googlePlayerTemplate;
                googlePlayerTemplate.SmallPhotoLoaded += SetIcon;
            }
        }
    }

    void SetIcon(Texture2D icon)
    {
        // A null texture keeps the handler subscribed, so a later photo load can still set the
        // icon.
        if (!icon)
        {
            return;
        }

        GooglePlayManager.Instance.player.SmallPhotoLoaded -= SetIcon;
        image.sprite = icon.ToSprite();
        image.enabled = true;
    }
}
