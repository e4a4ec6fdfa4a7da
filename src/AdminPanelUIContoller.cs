/*
 * Builds an admin panel menu and routes its debug controls to game-wide singletons. Initialize
 * spawns one pooled slot per child UI controller, labels it with the controller's type name and
 * wires its click to make that controller active. The other methods are slider or button handlers
 * that push a value or a call into the day cycle, graphics settings, resolution, Google Play,
 * Google services, billing or scene loading.
 */
using GALMEZA.Game.Person;
using GALMEZA.Game.Shop;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Services.Billings;
using GALMEZA.Services.PlayServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdminPanelUIContoller : UIControllerParent
{
    [SerializeField] public SimpleUISlot _slotPrefab;
    [SerializeField] public Transform _root;
    
    public override void Initialize()
    {
        foreach (var ui in UIControllers)
        {
            // Slots come from the shared pool. localScale is reset after reparenting so each slot
            // keeps its prefab size under _root.
            var slot = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_slotPrefab);
            slot.transform.SetParent(_root);
            slot.transform.localScale = Vector3.one;
            slot.SetText(ui.GetType().ToString());
            // The controller is passed as the callback argument o and cast back to UIController
            // when the slot is clicked.
            slot.SetCallback((s, o) => SetActiveController(o as UIController), ui);
        }
    }

    public void SetTime(Slider slider)
    {
        // The range is forced to 0..1 before the value is read, so a value of 0.25 is written
        // straight into Percents as 0.25.
        slider.minValue = 0;
        slider.maxValue = 1;
        SingletonMonoBehaviour<DayCycleManager>.Instance
                .DayCycle.Percents = slider.value;
    }

    /// <summary>
    /// The slider value is truncated, so 2.9 becomes 2.
    /// </summary>
    public void SetShaderLod(Slider slider) => AutoSingletonMonoBehaviour<SettingsController>.Instance.SetShaderLOD((int)slider.value);

    public void SetResolution(Slider slider) => SingletonMonoBehaviour<ResolutionManager>.Instance.UpdateResolution(slider);
    public void Connect() => SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect();

    public void LoadAvalible() => SingletonMonoBehaviour<GoogleServicesManager>.Instance
        .LoadAvalibleAccs();
    
    public void OpenGoogleSocial() => SceneManager.LoadSceneAsync("GoogleFriends", LoadSceneMode.Additive);
    
    public void ConnectShop() => SingletonMonoBehaviour<BillingManager>.Instance.Connect();
    
    public void ClearSaves()
    {
    }
    
}
