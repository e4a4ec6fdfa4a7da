/*
 * Mirrors the Google Play connection in the UI every frame. It clears the icon while not
 * connected, loads the player's icon once connected, and shows the panel only while an icon sprite
 * is set.
 */
using UnityEngine;
using SA.Common.Pattern;
using UnityEngine.UI;

public class GPConnectionIndicator : MonoBehaviour
{
    public Image icon;
    public GameObject iconPanel;
    private int i;
    // Update is called once per frame
    void Update()
    {
        // If either reference is missing, the whole update is skipped.
        if (icon == null)
            return;

        if (iconPanel == null)
            return;
    
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            icon.sprite = null;
           
        }

    
        // The sprite is built only while it is empty, so it is created once per connection rather
        // than every frame.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED && icon.sprite == null && Singleton<GooglePlayManager>.Instance.player.icon != null)
        {
        
            icon.sprite = Singleton<GooglePlayManager>.Instance.player.icon.ToSprite();
        }

        iconPanel.SetActive(icon.sprite != null);
    }
}
