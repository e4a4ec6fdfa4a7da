/*
 * Serializable choices for the analytics editor: the target platform and which editor panel is
 * shown.
 */
using System;

namespace DTDEditor
{
    [Serializable]
    public enum DTDPlatform
    {
        Android,
        iOS,
        MacOS,
        Windows,
        WebGL,
        WinStore
    }
    [Serializable]
    public enum DTDEditorWindow
    {
        Choise,
        Analytics,
        Notifications
    }
}
