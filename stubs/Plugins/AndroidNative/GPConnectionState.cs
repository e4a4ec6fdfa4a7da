// Stand-in for the Android native plugin's GPConnectionState: whether the player is signed in to Google Play.
public enum GPConnectionState
{
    STATE_DISCONNECTED,
    STATE_CONNECTED
}
