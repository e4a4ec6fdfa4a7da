// Stand-in for the Android native plugin's SA_StatusBar: a line of status text the plugin shows on screen.
using UnityEngine;

public static class SA_StatusBar
{
    static SA_StatusBar()
    {
        Engine.ResetHooks += () => text = null;
    }

    public static string text { get; set; }
}
