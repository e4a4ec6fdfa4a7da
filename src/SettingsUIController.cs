/*
 * Settings screen: on enable it copies the current sound, sensitivity and graphics values from
 * SettingsController into the widgets. Its public methods take the widget as argument and push
 * changes back, and Play and SetDefaults also save.
 */
using GALMEZA.Game.UI;
using GALMEZA.Game.Person;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;


public class SettingsUIController : UIController
{
    [SerializeField]
    private Toggle soundToggle;
    [SerializeField]
    private Toggle hintsToggle;
    [SerializeField]
    private Slider sensitivitySlider;
    [SerializeField]
    private Slider graphicsQualitySlider;

    public void OnEnable()
    {
        if (soundToggle)
        {
            soundToggle.isOn = SettingsController.Instance.SettingsCurrent.Sound;
        }
        if (sensitivitySlider)
        {
            sensitivitySlider.value = SettingsController.Instance.SettingsCurrent.Sensitivity;
        }

        if (graphicsQualitySlider)
        {
            graphicsQualitySlider.value = SettingsController.Instance.SettingsCurrent.GraphicsQuality;
        }
    }

    /// <summary>
    /// Method to call when you pressed Play button in Start window
    /// </summary>
    public void Play()
    {
        GameUIManager.Instance.SetActiveController<GameCanvasUIController>(true);

        // Saving here persists whatever was changed on this screen.
        SettingsController.Instance.Save();
    }

    public void SetAutOResolution(Toggle golle)
    {
        // Sets a static flag on ResolutionManager; nothing is saved by this call.
        ResolutionManager.IsAutoEnabled = golle.isOn;
    }

    public void SetSensitivity(Slider slider)
    {
        SettingsController.Instance.SetSensitivity(slider.value);
    }

    public void SetDefaults()
    {
        SettingsController.Instance.SetDefaults();
        SettingsController.Instance.Save();
    }

    public void SetSound(Toggle toggleSpriteSwap)
    {
        SettingsController.Instance.SetSound(toggleSpriteSwap.isOn);
    }

    public void SetGraphicLevel(Slider slider)
    {
        // The slider value is truncated, e.g. 2.7 becomes 2, giving shader LOD 200 and settings
        // level 2.
        int value = (int)slider.value;
        SettingsController.Instance.SetShaderLOD(value * 100);
        SettingsController.Instance.SetSettings((int)slider.value);
    }
}
