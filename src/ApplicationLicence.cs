/*
 * On startup, shuts the application down unless both the installer name and the app identifier
 * appear in their fixed allowlists.
 */
using System.Linq;
using UnityEngine;

public class ApplicationLicence : MonoBehaviour
{
    private string[] AvalibleInstallers = new string[] { "com.android.vending", "de.androidpit.app" };
    private string[] AvalibleBundles = new string[] { "com.rtr.survival_island_evolve_clans", "com.brilavioltd.survival.clans" };

    void Start()
    {
        var mode = Application.installMode;
        if (!AvalibleInstallers.Contains(Application.installerName))
        {
            // Quit is ignored in the Editor, and the method keeps running after it, so the
            // identifier check always follows.
            Application.Quit();
        }
        if (!AvalibleBundles.Contains(Application.identifier))
        {
            Application.Quit();
        }
    }

}
