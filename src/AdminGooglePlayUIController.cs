/*
 * Forwards admin UI button presses to the shared GooglePlayConnection singleton as parameterless
 * connect, disconnect and sign-out calls.
 */
using GALMEZA.Portable.UI;
using UnityEngine;

public class AdminGooglePlayUIController : UIController
{
    public void Connect() => SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect();
    
    public void Disconnect() => SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Disconnect();

    public void SignOut() => SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.SignOut();
}
