/*
 * Holds the player's settings in a SettingsSerializable value and applies each field to its
 * system: quality level, sky quality, shader LOD and a sensitivity event. When
 * SaveLoadSetting.Load fails, Start picks the low preset for listed device names and the default
 * preset otherwise. Devices with under 1024 MB of memory drop further to quality 0 and shader LOD
 * 100, and the result is saved.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using GALMEZA.Localization;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Shading;
using SA.Common.Pattern;
using UnityEngine;

using GALMEZA.Game;

/// <summary>
/// Value type, so assigning a preset to SettingsCurrent copies it, and later setter changes leave
/// the presets untouched.
/// </summary>
[Serializable]
[XmlRoot("Settings")]
public struct SettingsSerializable
{

    public int ShaderLod;
    public bool Sound;
    public float Sensitivity;
    public int GraphicsQuality;
    public int AutosavePeriod;
    

    public SettingsSerializable(bool sound, float sensitivity, int graphicsQuality, int autosavePeriod, int shaderLod)
    {
        Sound = sound;
        Sensitivity = sensitivity;
        GraphicsQuality = graphicsQuality;
        AutosavePeriod = autosavePeriod;
        ShaderLod = shaderLod;
    }

    public override string ToString()
    {
        return String.Format(" Sound {0} Sensitivity {1} GraphicsQuality {2} AutosavePeriod {3} ShaderLod {4}",
            Sound, Sensitivity, GraphicsQuality, AutosavePeriod, ShaderLod);
    }
}

public class SettingsController : AutoSingletonMonoBehaviour<SettingsController>
{
    public const int AUTOSAVE_DEFAULT_PERIOD = 60;

    public SettingsSerializable SettingsCurrent = new SettingsSerializable(true, 0.5f, 2, AUTOSAVE_DEFAULT_PERIOD, 120);
    private SettingsSerializable SettingsDefault = new SettingsSerializable(true, 0.5f, 2, AUTOSAVE_DEFAULT_PERIOD, 120);
    private SettingsSerializable SettingsLow = new SettingsSerializable(true, 0.5f, 0, 120, 240);

    /// <summary>
    /// Each entry is matched as a substring of SystemInfo.deviceName.
    /// </summary>
    public string[] lowDevicies = new[] {"BLADE A310"};

    void Start()
    {

        if (!SaveLoadSetting.Load())
        {
            if (lowDevicies.Any(x => SystemInfo.deviceName.Contains(x)))
                SetupSettings(SettingsLow);
            else
                SetupSettings(SettingsDefault);

            // SystemInfo.systemMemorySize is reported in megabytes.
            if (SystemInfo.systemMemorySize < 1024)
            {
                // SetOnlySettings changes just the engine quality level; sky quality keeps what
                // SetupSettings gave it above.
                SetOnlySettings(0);
                SetShaderLOD(100);

                Debug.Log("[SettingsController] Device Name: " + SystemInfo.deviceName);
                SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ShowToastNotification(
                   LocalizationManager.GetTip("Extra low settings."));
            }

            SaveLoadSetting.Save(SettingsCurrent);
        }
    }

    public void SetDefaults()
    {
        SettingsCurrent = SettingsDefault;
        SetupSettings(SettingsDefault);
    }

    public void Save()
    {
        SaveLoadSetting.Save(SettingsCurrent);
    }

    public void SetupSettings(SettingsSerializable settings)
    {
        // Stored first so the whole struct matches the input, including fields whose setters only
        // store a value.
        SettingsCurrent = settings;

        SetSound(settings.Sound);
        SetSensitivity(settings.Sensitivity);
        SetAutoSavePeriod(settings.AutosavePeriod);
        SetSettings(settings.GraphicsQuality);
        SetShaderLOD(settings.ShaderLod);
    }

    public void SetShaderLOD(int shaderLod)
    {
        SettingsCurrent.ShaderLod = shaderLod;
        // The stored value is not clamped, but the applied one is kept in 100–300: 120 applies
        // 120, 50 applies 100, 400 applies 300.
        ShaderProperties.Instance.SetShaderLOD(Mathf.Clamp(SettingsCurrent.ShaderLod, 100, 300));
    }

    public void SetSound(bool enable)
    {
        SettingsCurrent.Sound = enable;
    }

    public static event Action<float> OnSensitivityChange;

    public void SetSensitivity(float value)
    {
        SettingsCurrent.Sensitivity = value;
        // Listeners get the new value on every call, including calls made from SetupSettings.
        if (OnSensitivityChange != null)
            OnSensitivityChange(value);
    }

    public void SetOnlySettings(int value)
    {
        SettingsCurrent.GraphicsQuality = value;
        // Unlike SetSettings, sky cloud and mesh quality are left as they are.
        QualitySettings.SetQualityLevel(value);
    }

    public void SetSettings(int value)
    {
        SettingsCurrent.GraphicsQuality = value;

        if (TOD_Sky.Instance)
        {
            // Both sky qualities get value - 1 kept in 0–2: quality 0 or 1 gives 0, 2 gives 1, 3
            // or more gives 2.
            TOD_Sky.Instance.CloudQuality = (TOD_CloudQualityType) Mathf.Clamp(value - 1, 0, 2);
            TOD_Sky.Instance.MeshQuality = (TOD_MeshQualityType) Mathf.Clamp(value - 1, 0, 2);
        }

        QualitySettings.SetQualityLevel(value);
    }

    public void SetAutoSavePeriod(int value)
    {
        SettingsCurrent.AutosavePeriod = value;
    }
}
