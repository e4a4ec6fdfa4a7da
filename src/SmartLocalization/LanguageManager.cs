using UnityEngine;

namespace SmartLocalization
{
    /// <summary>
    /// Event called when a language change occurs in LanguageManager.
    /// </summary>
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);
}
