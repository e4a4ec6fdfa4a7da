/*
 * Provides debug handlers for UI controls: fog on or off, position in the day cycle, the global
 * shader LOD cap, the target frame rate, player flying and disabling game over. Each slider
 * handler fixes the slider's range before it reads the value, so the value applied is already
 * clamped to that range.
 */
using GALMEZA.Game.GameOver;
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

public class GameStatisticsUIController : UIController
{
    public void SetFog(Toggle toggle) => RenderSettings.fog = toggle.isOn;

    public void SetGameTime(UnityEngine.UI.Slider slider)
    {
        slider.wholeNumbers = false;
        slider.minValue = 0;
        slider.maxValue = 1;
        // The warning is only logged; Instance is still dereferenced on the next statement.
        if (!SingletonMonoBehaviour<DayCycleManager>.HasInstance)
        {
            Debug.LogWarning($"[DayCycleManager] No Instance! ");
        }
        SingletonMonoBehaviour<DayCycleManager>.Instance
            .DayCycle.Percents = slider.value;
    }

    public void SetShaderLod(Slider slider)
    {
        slider.minValue = 0;
        // For example, a slider value of 299.9 is truncated to LOD 299.
        slider.maxValue = 300;
        Shader.globalMaximumLOD = (int)slider.value;
    }

    public void SetTargetFrameRate(Slider slider)
    {
        slider.minValue = 5;
        // For example, a slider value of 59.5 sets a target of 59 frames per second.
        slider.maxValue = 60;
        Application.targetFrameRate = (int)slider.value;
    }

    public void SetFly(Toggle toggle)
    {
        SingletonMonoBehaviour<PersonInput>.Instance._controller.flying.Enabled = toggle.isOn;
    }

    public void SetImmortal(Toggle toggle)
    {
        GameOverManager.DisableGameOver = toggle.isOn;
    }
}
