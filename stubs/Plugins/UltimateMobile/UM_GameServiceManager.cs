// Stand-in for the Ultimate Mobile plugin's UM_GameServiceManager: the game service sign-in, which on
// this platform is the Google Play connection.
using SA.Common.Pattern;

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
    public GPConnectionState ConnectionSate
    {
        get { return GooglePlayConnection.State; }
    }
}
