/*
 * Turns static game events into devtodev analytics while this component is enabled. Each handler
 * builds one event from the payload it receives: a category name plus one or two parameters.
 * Server version loads go through AnalyticsService instead. The handlers share no state, and every
 * subscription made in OnEnable is removed in OnDisable.
 */
using DevToDev;
using GALMEZA.Billing.Verification;
using GALMEZA.Game.AI.Tame;
using GALMEZA.Game.Boating.GlobalMap;
using static GALMEZA.Game.Boating.GlobalMap.IslandInfo;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Person.Level;
using GALMEZA.Localization;
using GALMEZA.Services.Billings;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace GALMEZA.Services.Analytics
{
    using Analytics = DevToDev.Analytics;

    public class AnalyticsListener : MonoBehaviour
    {
        string[] _screensList = new string[] { "GameScene", "MenuScene", "SceneLoader" };
        public void OnEnable()
        {
            // The static events keep a reference to this component. Every += needs a matching -=
            // in OnDisable, or a disabled or destroyed listener keeps reporting, and re-enabling
            // it would send every event twice.
            PlayerLevelManager.OnLevelUp += OnLevelUp;
            PlayerEquipManager.OnEquipedRecord += ListenPlayerEquip;
            SceneManager.sceneLoaded += ListenLoadScenes;
            BalanceLoader.OnBalanceLoad += OnBalanceLoad;
            BundlesLoader.OnBundlesLoad += OnBundlesLoad;
            LocalizationManager.OnLocalizationChanged += OnLocalizationChanged;
            InAppListener.OnProductProcessed += ListenInAppProcessed;
            BillingManager.OnProductVerified += ListenProductVerified;
            PathManager.OnTravelFinished += ListenMapTravelFinished;
            SmartAITame.OnTameThis += ListenAnimalTame;
        }

        public void OnDisable()
        {
            BalanceLoader.OnBalanceLoad -= OnBalanceLoad;
            BundlesLoader.OnBundlesLoad -= OnBundlesLoad;
            PlayerLevelManager.OnLevelUp -= OnLevelUp;
            PlayerEquipManager.OnEquipedRecord -= ListenPlayerEquip;
            SceneManager.sceneLoaded -= ListenLoadScenes;
            InAppListener.OnProductProcessed -= ListenInAppProcessed;
            BillingManager.OnProductVerified -= ListenProductVerified;
            LocalizationManager.OnLocalizationChanged -= OnLocalizationChanged;
            PathManager.OnTravelFinished -= ListenMapTravelFinished;
            SmartAITame.OnTameThis -= ListenAnimalTame;
        }
        private void OnLevelUp(float lvl)
        {
            CustomEventParams param = new CustomEventParams();
            // Average experience per minute is read from the level manager singleton when the
            // event fires, so it reflects the player's state just after the level-up.
            param.AddParam("AverageExp/Min", PlayerLevelManager.Instance.GetAverageExpMin());
            // The float level is truncated by the cast, so 4.7 is reported as 4.
            param.AddParam("LevelUp", (int)lvl);
            Analytics.CustomEvent("Player", param);
        }
        private void ListenPlayerEquip(IEquipable equipable, InventoryRecord inventoryRecord)
        {
            // With no inventory record there is no name to report, so nothing is sent.
            if(inventoryRecord == null)
            {
                return;
            }
            CustomEventParams param = new CustomEventParams();
            param.AddParam("Equip", inventoryRecord.Name);
            Analytics.CustomEvent("Player", param);
        }

        private void OnBundlesLoad(string version)
        {
            // The bundle and balance handlers both report under the "Server" category and differ
            // only in the action name.
            AnalyticsService.SendEvent("Server", "Bundles", version);
        }
        private void OnBalanceLoad(string version)
        {
            AnalyticsService.SendEvent("Server", "Balance", version);
        }
        private void ListenLoadScenes(Scene scene, LoadSceneMode mode)
        {
            // The load mode is ignored, so additive loads are reported the same way as single
            // loads.
            CustomEventParams param = new CustomEventParams();
            param.AddParam("Load", scene.name);
            Analytics.CustomEvent("Scene", param);
        }
        private void OnLocalizationChanged(string locale)
        {
            CustomEventParams param = new CustomEventParams();
            param.AddParam("SetLanguage", locale);
            Analytics.CustomEvent("Language", param);
        }
        private void ListenInAppProcessed(UM_PurchaseResult umPurchaseResult)
        {
            UM_InAppProduct product = umPurchaseResult.product;
            CustomEventParams param = new CustomEventParams();
            // One purchase produces two records: a "Shop" custom event with the name and price,
            // then a real-payment record.
            param.AddParam("Payments", product.DisplayName);
            param.AddParam("Cost", product.ActualPriceValue);
            Analytics.CustomEvent("Shop", param);
            // The same ActualPriceValue goes into the payment with the transaction id and currency
            // code, so both records carry one price.
            Analytics.RealPayment(umPurchaseResult.TransactionId, product.ActualPriceValue, product.DisplayName, product.CurrencyCode);
        }

        private void ListenProductVerified(IPurchaseData purchaseData)
        {
        }
        private void ListenMapTravelFinished(IslandData islandInfo)
        {
            CustomEventParams param = new CustomEventParams();
            param.AddParam("TravelFinished", islandInfo.DisplayName);
            Analytics.CustomEvent("Map", param);
        }

        private void ListenAnimalTame(SmartAITame obj)
        {
            CustomEventParams param = new CustomEventParams();
            // The animal's SourceName is reported under the "Game" category.
            param.AddParam("AnimalTamed", obj.Entity.SourceName);
            Analytics.CustomEvent("Game", param);
        }
    }
}
