/*
 * Fills the shop screen with a grid of pooled slot objects, one per purchasable entry, from one of
 * two sources. Product records from the balance database supply the in-game tabs, and the store's
 * in-app product list supplies the Coins tab. Slots are spawned into pooled group rows of up to
 * CollumsCount children under _rootTransform. Every spawned slot and row is recorded so that
 * ClearSlots can return them to the pool before the next build. Initialize builds the default tab
 * and hides the confirmation dialog, and later calls to CreateSlots switch tabs.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using GALMEZA.Services.Analytics;
using GALMEZA.Services.Billings;
using GALMEZA.Services.PlayServices;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GALMEZA.Game.Shop.UI
{
    public class ShopMenuUIController : UIController
    {
        public enum ShopTabType
        {
            None,
            Popular,
            Coins,
            Consumable,
            Exchange
        }


        /// <summary>
        /// Holds the pooled slots that this controller owns; ClearSlots empties it, and each build
        /// appends to it.
        /// </summary>
        private List<SimpleUISlot> _spawedSlots = new List<SimpleUISlot>();
        public ShopConfirmationUIController ConfirmationUiController;

        [SerializeField]
        private ShopTabType _defaultTab;

        public GameObject _slotPrefab;
        [SerializeField]
        private Transform _rootTransform;

        // Groop
        public GameObject GroupPrefab;
        /// <summary>
        /// Holds the pooled row objects that parent the slots; it is cleared together with
        /// _spawedSlots.
        /// </summary>
        private List<Transform> _spawedGroups = new List<Transform>();
        /// <summary>
        /// Sets the maximum number of slots per row; a new row is spawned once the current one
        /// reaches this many children.
        /// </summary>
        public int CollumsCount = 2;

        /// <summary>
        /// Remembers the tab most recently requested, so that CreateSlots() with no argument
        /// rebuilds the same tab.
        /// </summary>
        public int lastType = (int)ShopTabType.Coins;


        private void SetDefaults()
        {
            CreateSlots((int)_defaultTab);
            ConfirmationUiController.SetActive(false);
        }

        /// <summary>
        /// Builds the tab whose ShopTabType value is type. Coins is sent to CreateShopSlots, and
        /// Exchange returns without touching the current slots. Every other value clears the grid
        /// and lists the matching database records.
        /// </summary>
        public void CreateSlots(int type = -1)
        {
            // A negative type, the default, reuses lastType; lastType is updated before routing,
            // so Coins and Exchange are remembered too.
            if (type < 0)
                type = lastType;
            lastType = type;

            if (type == ((int)(ShopTabType.Coins)))
            {
                CreateShopSlots();
                return;
            }
            else if(type == (int)(ShopTabType.Exchange))
            {
                // Exchange returns before ClearSlots, so whatever grid was shown stays on screen.
                return;
            }

            // Clear _Root
            // Clear records
            ClearSlots();

            // A record belongs to a tab when ShopId / 1000 equals the tab value; for example,
            // ShopId 3005 gives 3, which is Consumable.
            ShopPivot[] records =
                DataBaseManager.BalanceDataBase.GetRecords<ShopPivot, ShopPivot>(x => x.ShopId / 1000 == type);
            if (records == null || records.Length == 0)
            {
                Debug.LogWarning("There is No Shop Records. ");
                // An empty tab falls back to Popular once; the check stops an empty Popular tab
                // from recursing, and it is left with a cleared grid.
                if(type != (int)ShopTabType.Popular)
                    CreateSlots((int)ShopTabType.Popular);
                return;
            }

            Transform parentT = null;
            foreach (var rec in records)
            {
                if (rec == null)
                    continue;
                // Starts a new row when none exists yet or the current one is full; with two
                // columns, five records fill rows of 2, 2 and 1.
                if (parentT == null || parentT.childCount >= CollumsCount)
                {
                    parentT = SmartPool.Instance.Spawn(GroupPrefab, _rootTransform, Vector3.one).transform;
                    _spawedGroups.Add(parentT);
                }
                GameObject go = SmartPool.Instance.Spawn(_slotPrefab, parentT, Vector3.one);
                SimpleUISlot slot = go.GetComponent<SimpleUISlot>();
                _spawedSlots.Add(slot);

                slot.Clear();

                Sprite icon = DataBaseManager.ToSprite(
                rec.ShopName);

                ShopBalance[] balanceData
                    = DataBaseManager.BalanceDataBase.GetRecords<ShopBalance, ShopBalance>(
                        x => x.ShopId == rec.ShopId);

                string rec_name_str = Base.InsertSymbol(rec.ShopName, ' ');
                // A first balance entry with ItemCount 5 shows the name with " x5"; a count of 1
                // adds nothing.
                if (balanceData.FirstOrDefault().ItemCount > 1)
                {
                    rec_name_str += " x" + balanceData.FirstOrDefault().ItemCount;
                }
                slot.Init(rec_name_str, icon, Color.white);
                // The record is passed as the callback object, so the confirmation dialog receives
                // the ShopPivot that was tapped.
                slot.SetCallback((s, obj) =>
                {
                    ConfirmationUiController.AskConfirmation(obj as ShopPivot);
                }, rec);

                slot.GetModule<DescriptionUIModule>().SetDescription(rec.Description);
                
                // Price Part
                slot.GetModule<ShopPriceUIModule>().SetActiveCoinsImage(rec.Cost != 0);
                // A cost of 0 shows "FREE" and the coins image is hidden on the line above; any
                // other cost shows its number.
                slot.GetModule<ShopPriceUIModule>().SetPrice(rec.Cost == 0 ? "FREE" : rec.Cost.ToString());

                // Buy multiple times
                ShopHistoryData shr = DataBaseManager.GameDataBase.GetRecord<ShopHistoryData>(
                    (x) => x.ShopId == rec.ShopId);
                // Shows how many purchases remain: MultipleBuy 3 with 1 past transaction gives 2,
                // and no history record gives the full MultipleBuy.
                slot.GetModule<ShopLimitationUIModule>().SetLimit(shr == null ? rec.MultipleBuy : rec.MultipleBuy - shr.TransactionsCount ); 
            }
        }

        /// <summary>
        /// Builds the Coins tab from the store's product list. Each product needs a ShopPivot whose
        /// ShopName equals the product id, and that record supplies only the description.
        /// </summary>
        public void CreateShopSlots()
        {
            ClearSlots();

            Transform parentT = null;
            List<UM_InAppProduct> recs = UM_InAppPurchaseManager.InAppProducts;
            foreach (UM_InAppProduct rec in recs)
            {
                if (rec == null)
                    continue;

                // Products without a matching database record are logged and get no slot.
                var record = DataBaseManager.BalanceDataBase.GetRecord<ShopPivot, ShopPivot>(x => x.ShopName == rec.id);
                if(record == null)
                {
                    Debug.LogError("[ShopMenuUI] record == null");
                    continue;
                }

                if (parentT == null || parentT.childCount >= CollumsCount)
                {
                    parentT = SmartPool.Instance.Spawn(GroupPrefab, _rootTransform, Vector3.one).transform;
                    _spawedGroups.Add(parentT);
                }

                GameObject go = SmartPool.Instance.Spawn(_slotPrefab, parentT, Vector3.one);
                SimpleUISlot slot = go.GetComponent<SimpleUISlot>();
                _spawedSlots.Add(slot);


                slot.Clear();

                // Keeps the store display name only up to its first '(', so "Pack (Game)" becomes
                // "Pack ".
                slot.Init(Base.InsertSymbol(rec.DisplayName.Split('(')[0],' '), rec.Texture.ToSprite(), Color.white);

                // Turns off the slot's own confirmation step, so a tap goes straight to the
                // callback below.
                slot.GetModule<ConfirmationUIModule>().DoAsk = false;

                slot.SetCallback((s, obj) =>
                {
                    // Without a billing connection, the tap only starts connecting, and
                    // CreateShopSlots rebuilds the tab once the connection call finishes.
                    if (!BillingManager.IsConected)
                    {
                        Debug.Log("[ShopMenu] !ShopManager.IsConected ");
                        BillingManager.Instance.Connect(CreateShopSlots);
                        return;
                    }
                    // Without a Play connection, the tap starts connecting and returns, so the
                    // player has to tap again to buy.
                    if (!GooglePlayConnection.Instance.IsConnected)
                    {
                        Debug.Log("[ShopMenu] !GooglePlayConnection.IsConected ");
                        GoogleServicesManager.Instance.Connect();
                        return;
                    }

                    // Sends an analytics event first and then starts the store purchase by product
                    // id.
                    UM_InAppProduct product = obj as UM_InAppProduct;
                    AnalyticsService.SendEvent("Shop", "Payments", product.id);
                    UM_InAppPurchaseManager.Client.Purchase(product.id);
                }, rec);
                slot.GetModule<DescriptionUIModule>().SetDescription(record.Description);
                slot.GetModule<ShopPriceUIModule>().SetPrice(rec.LocalizedPrice);

            }
        }

        /// <summary>
        /// Returns every tracked slot and row to the pool. Each entry is nulled and then removed
        /// with RemoveAll, which leaves both lists empty.
        /// </summary>
        public void ClearSlots()
        {
            for (int i = 0; i < _spawedSlots.Count; i++)
            {
                SmartPool.Instance.Despawn(_spawedSlots[i].gameObject);
                _spawedSlots[i] = null;
            }
            _spawedSlots.RemoveAll(x => x == null);

            for (int i = 0; i < _spawedGroups.Count; i++)
            {
                SmartPool.Instance.Despawn(_spawedGroups[i].gameObject);
                _spawedGroups[i] = null;
            }
            _spawedGroups.RemoveAll(x => x == null);
        }

        public override void Initialize()
        {
            SetDefaults();
        }
    }
}
