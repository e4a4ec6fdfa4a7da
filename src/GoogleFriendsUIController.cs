/*
 * Toggles the Google Play connection from a button. While connected, it fills up to eight friend
 * rows every frame from the friends list that LoadFriendsList requests.
 */
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

public class GoogleFriendsUIController : UIController
{
    Sprite defaultTexture;

    public Button[] ConnectionDependedntButtons;
    public FriendInfoPresenter[] rows;

    public void ConncetButtonPress()
    {
        Debug.Log("GooglePlayManager State  -> " + GooglePlayConnection.State.ToString());

        // When connected, the press disconnects; in any other state it starts a connection.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            SA_StatusBar.text = "Disconnecting from Play Service...";
            GooglePlayConnection.Instance.Disconnect();
        }
        else
        {
            SA_StatusBar.text = "Connecting to Play Service...";
            GooglePlayConnection.Instance.Connect();
        }
    }

    void Update()
    {
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            return;
        }

        // i counts every friend, including those with no player data, whose row is left unchanged;
        // each friend therefore keeps the row matching its list position.
        var i = 0;
        foreach (var frientdId in GooglePlayManager.Instance.friendsList)
        {
            var Player = GooglePlayManager.Instance.GetPlayerById(frientdId);
            if (Player != null)
            {
                rows[i].SetInfo(Player.playerId, Player.name, Player.hasIconImage && Player.icon != null, Player.hasHiResImage && Player.image != null, Player.icon);
            }

            i++;
            // The loop stops once i passes 7, which limits it to rows 0 to 7, so rows needs eight
            // entries when there are eight or more friends.
            if (i > 7)
            {
                return;
            }
        }
    }

    public void LoadFriendsList()
    {
        GooglePlayManager.Instance.LoadFriends();
    }
}
