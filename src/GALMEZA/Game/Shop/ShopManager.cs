/*
 * Turns the rows of a bought or granted shop offer into in-game effects, and opens the shop
 * screens. Activate takes each ShopBalance row and finds the first key in acts that its ShopKey
 * contains. It then runs that action, which adds currency, items or a slot, adds a premium effect
 * or turns ads off. OnShopActivate fires once after the whole batch. The error methods show a
 * dialog whose confirm button opens the soft-currency shop or the gold shop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.UI;
using GALMEZA.Plugins.Advertise.Common;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.Events;

namespace GALMEZA.Game.Shop
{
    public class ShopManager : AutoSingletonMonoBehaviour<ShopManager>
    {
        public static event Action OnShopActivate;

        /// <summary>
        /// Matches the BUY_GOLD entry in acts, which adds the row's ItemCount to gold.
        /// </summary>
        public const string COINS_ACTION_KEY = "BUY_GOLD";

        public static void Activate(ShopBalance[] keys)
        {
            // An empty array is only logged; the loop does nothing, but OnShopActivate still
            // fires.
            if (keys.Length == 0)
            {
                Debug.LogError("No Actions found");
            }
            
            foreach (var key in keys)
            {
                Activate(key);
            }
            
            OnShopActivate?.Invoke();
        }
        
        public static void Activate(ShopBalance key)
        {
            if (key == null)
            {
                Debug.LogWarning("Nod Added.");
                return;
            }
            
            // This is a substring match: a ShopKey such as "PACK_BUY_GOLD" hits BUY_GOLD. If a
            // ShopKey contains two keys, the first one the dictionary enumerates wins. A row with
            // no match is skipped without a log.
            var action = acts.Keys.FirstOrDefault(x => key.ShopKey.Contains(x));
            if (!string.IsNullOrEmpty(action))
            {
                Debug.Log("[ShopManager] -> Activate: | " + action + " | " + key.ItemName);
                acts[action]?.Invoke(key);
            }
        }

        /// <summary>
        /// Maps key substrings to reward actions; each action gets the matched row and reads
        /// ItemName or ItemCount from it.
        /// </summary>
        public static Dictionary<string, Action<ShopBalance>> acts =
            new Dictionary<string, Action<ShopBalance>>()
            {
                {
                    "NO_ADS",
                    balance =>
                    {
                        AdvertisementManager.IsAdsDisabled = true;
                    }
                },
                {
                    "ADD_ITEM",
                    balance =>
                    {
                        // The Id comes from ItemName through DataBaseManager.ToId, and Count comes
                        // from the row's ItemCount.
                        InventoryManager.AddInventoryRecordNoLimit(new InventoryRecord()
                        {
                            Id = DataBaseManager.ToId(balance.ItemName),
                            Name = balance.ItemName,
                            Count = balance.ItemCount
                        });
                    }
                },
                {
                    "INVENTORY_SLOT",
                    balance =>
                    {
                        // Adds exactly one slot whatever ItemCount says.
                        Wallet.AddCurrency(Wallet.SLOT_KEY, 1);
                    }
                },
                {
                    "PREM_ACC",
                    balance =>
                    {
                        PremiumAccountEffectController.Instance.AddEffect();
                        AdvertisementManager.IsAdsDisabled = true;
                    }
                },
                {
                    "TIME_CRYSTAL",
                    balance =>
                    {
                        // Wallet.AddCurrency ignores counts of zero or less, so such rows grant
                        // nothing.
                        Wallet.AddCurrency(Wallet.SOFT_PREFS_NAME, balance.ItemCount);
                    }
                },
                {
                    "ADS_CRYSTAL",
                    balance =>
                    {
                        // The reward callback is registered before the video is requested; the
                        // crystals are added inside that callback, not here.
                        AdvertisementManager.Instance.SetRewardCallback(() =>
                        {
                            Wallet.AddCurrency(Wallet.SOFT_PREFS_NAME, balance.ItemCount);
                        });

                        AdvertisementManager.Instance.RequestAdvertise(AdvertiseTypes.REWARDED_VIDEO);
                    }
                },
                {
                    "BUY_GOLD",
                    balance =>
                    {
                        Wallet.AddCurrency(Wallet.GOLD_PREFS_NAME, balance.ItemCount);
                    }
                },
            };

        public static void OpenSoftShop()
        {
            // Activates the shop canvas and then its menu, and builds the consumable tab's slots;
            // the generic dialog is then hidden.
            GameUIManager.Instance.SetActiveController<ShopCanvasUIController>(true)
                .SetActiveController<GALMEZA.Game.Shop.UI.ShopMenuUIController>(true).
                CreateSlots((int)UI.ShopMenuUIController.ShopTabType.Consumable);
            GameDialog.Instance.SetActive(false);
        }

        public static void SetSoftError()
        {
            if (!GameUIManager.Instance)
            {
                Debug.LogWarning("[ShopManager] cant call error. GameUIManager == NULL");
                return;
            }

            // If no dialog exists yet, one is created with this method as its callback, so the
            // method runs again once the dialog is ready.
            if (!GameDialog.HasInstance)
            {
                GameDialog.CreateInstance(Instance, SetSoftError);
                return;
            }

            GameDialog.Instance.DisplayDialog("You have not enought crystalls!",
                "Do you wanna visit shop to get it?", OpenSoftShop);
        }

        public static void OpenHardShop()
        {
           // Takes the same path as OpenSoftShop but builds slots through CreateShopSlots, and
           // does not hide GameDialog.
           GameUIManager.Instance.SetActiveController<ShopCanvasUIController>(true)
                .SetActiveController<GALMEZA.Game.Shop.UI.ShopMenuUIController>(true).
                CreateShopSlots();
        }

        public static void SetHardError()
        {
            if (!GameUIManager.Instance)
            {
                Debug.LogWarning("[ShopManager] cant call error. GameUIManager == NULL");
                return;
            }

            // Unlike SetSoftError, this has no GameDialog creation step, so a dialog instance must
            // already exist.
            GameDialog.Instance.DisplayDialog("You have not enought gold!",
                "Do you wanna visit shop to get it?", OpenHardShop);
        }
    }
}
