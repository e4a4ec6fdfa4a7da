/*
 * Keeps a Dropdown language picker in step with the loaded language. When the picker is enabled,
 * and when LocalizationManager reports a change, it selects the option whose text equals the
 * loaded culture code and copies that option's image to the caption. Choosing an option passes the
 * option's text to LocalizationManager.SetLocale as the new locale.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Localization;
using GALMEZA.Portable.Singletons;
using static GALMEZA.Patterns.Base;
using SmartLocalization;

public class LocalizationUIController : MonoBehaviour
{

    [SerializeField] private Dropdown dd;

    private void OnEnable()
    {
        SetCurrentImage();
        LocalizationManager.OnLocalizationChanged += SetCurrentImage;
    }

    private void OnDisable()
    {
        LocalizationManager.OnLocalizationChanged -= SetCurrentImage;
    }

    /// <summary>
    /// The locale argument is not read; the match uses LanguageManager's loaded culture code. The
    /// default value lets OnEnable call this method with no arguments.
    /// </summary>
    private void SetCurrentImage(string locale = "en")
    {        
        if(dd != null)
        {
            for( int idx = 0; idx < dd.options.Count; idx++)
            {
                if (string.Equals(dd.options[idx].text, LanguageManager.Instance.CurrentlyLoadedCulture.languageCode))
                {
                    dd.captionImage.sprite = dd.options[idx].image;
                    dd.value = idx;
                }
            }
        }
    }

    public void SetLocale(Dropdown dropdown)
    {
        if (dropdown == null)
        {
            return;
        }

        // Option texts must be culture codes exactly as SetLocale and LanguageManager expect them.
        string newLocale = dropdown.options[dropdown.value].text;        

        LocalizationManager.Instance.SetLocale(newLocale);
    }
}
