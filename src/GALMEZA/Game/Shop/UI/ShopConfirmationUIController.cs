/*
 * Fills and handles the purchase confirmation dialog for a shop entry. AskConfirmation stores the
 * pivot and shows the dialog. It builds the main slot from the shop name, the first balance's item
 * count, the description and the price. It then works out the remaining purchases from purchase
 * history and spawns preview slots for the items, padding to 15. Buy reads ActivePivot set there,
 * charges gold, records the purchase, reports it to analytics, activates the balances, and
 * refreshes the shop menu.
 */
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using GALMEZA.Reusable.Scriptable.Powerups;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Shop.UI
{
    public class ShopConfirmationUIController : UIController
    {
        public GameObject MultipleBuyButton;
        public Button SingleBuyButton;
        public Text TypeText;
        public SimpleUISlot ItemSlot;
        public ShopPivot ActivePivot;
        public GameObject _contentPanel;

        public void AskConfirmation(ShopPivot pivot)
        {
            ActivePivot = pivot;
            SetActive(true);

            var icon = pivot.ShopName.ToSprite();
            var balances = DataBaseManager.BalanceDataBase.GetRecords<ShopBalance, ShopBalance>(x => x.ShopId == pivot.ShopId);
            var itemName = pivot.ShopName.InsertSymbol(' ');

            // Example: an item count of 3 turns the label into "Name x3"; a count of 1 adds no
            // suffix.
            if (balances.FirstOrDefault().ItemCount > 1)
            {
                itemName += " x" + balances.FirstOrDefault().ItemCount;
            }
            
            ItemSlot.Clear();
            ItemSlot.Init(itemName, icon, Color.white);
            
            ItemSlot.GetModule<DescriptionUIModule>().SetDescription(pivot.Description);
            ItemSlot.GetModule<ShopPriceUIModule>().SetActiveCoinsImage(pivot.Cost != 0);
            // A zero cost shows "FREE" and hides the coin image set just above.
            ItemSlot.GetModule<ShopPriceUIModule>().SetPrice(pivot.Cost.Equals(0) ? "FREE" : pivot.Cost.ToString());

            var history_data = DataBaseManager.GameDataBase.GetRecord<ShopHistoryData>(x => x.ShopId == pivot.ShopId);

            // Remaining purchases: MultipleBuy 5 with 2 recorded transactions gives 3; with no
            // history, the full MultipleBuy.
            var r = history_data != null
                ? pivot.MultipleBuy - history_data.TransactionsCount
                : pivot.MultipleBuy;

            ItemSlot.GetModule<ShopLimitationUIModule>().SetLimit(r);
            // MultipleBuy of -1 keeps the button usable even though r is then negative.
            SingleBuyButton.interactable = r > 0 || pivot.MultipleBuy == -1;

            var spawner = ItemSlot.GetModule<SpawnerUIModule>();
            
            var balances_2 = DataBaseManager.BalanceDataBase.GetRecords<ShopBalance, ShopBalance>(x => x.ShopId == pivot.ShopId);

            foreach (var balance in balances_2)
            {
                // A chest expands into one slot per pair in its pack, labelled "%"; any other item
                // gets one unlabelled slot.
                if (balance.ItemName.ToItemType() == ItemTypes.Chest)
                {
                    var itemid = balance.ItemName.ToId();

                    var pack = DataBaseManager.BalanceDataBase.GetUltimateRecord<Packs.Pack, UltimateData>(itemid, x => x.Id == itemid);
                    foreach (var pair in pack.pairs.pairs)
                    {
                        var slot = spawner.Spawn();
                        slot.Clear();
                        slot.Init("%", pair.itemId.ToSprite(), Color.white);

                    }
                    
                }
                else
                {
                    var slot = spawner.Spawn();
                    slot.Clear();
                    slot.Init(string.Empty, balance.ItemName.ToSprite(), Color.white);
                }
            }
            
            if(_contentPanel)
                _contentPanel.SetActive(spawner._spawned.Count > 1);
            
            // Pads with empty slots up to 15; nothing is added if 15 or more already exist.
            for (int i = spawner._spawned.Count; i < 15; i++)
            {
                var slot = spawner.Spawn();
                slot.Clear();
            }
        }

        public void Buy()
        {
            var balances = DataBaseManager.BalanceDataBase.GetRecords<ShopBalance, ShopBalance>(x => x.ShopId == ActivePivot.ShopId);

            // With too little gold only a log line is written, but the dialog still closes and the
            // menu is rebuilt below.
            if (Wallet.GetCurrency("GOLD") >= ActivePivot.Cost)
            {
                Wallet.Spend("GOLD", ActivePivot.Cost);
                var save = new ShopHistoryData
                {
                    ShopId = ActivePivot.ShopId,
                    TransactionsCount = 1,
                    TransactionTime = TimeManager.CurrentDateTime
                };
            
                // Matches an existing history record by ShopId; the merge callback adds the new
                // count of 1 to it, so each purchase raises TransactionsCount by one.
                DataBaseManager.GameDataBase.AddRecord(save,data => {
                        Debug.Log("data.ShopId " + data.ShopId);
                        Debug.Log("save.ShopId " + save.ShopId);
                        return data.ShopId == save.ShopId;
                    },
                    (exs, historyData) => {
                        Debug.Log("historyData.TransactionsCount " + historyData.TransactionsCount);
                        Debug.Log("exs.TransactionsCount " + exs.TransactionsCount);

                        exs.TransactionsCount += historyData.TransactionsCount;
                        Debug.Log("result.TransactionsCount " + exs.TransactionsCount);
                        return exs;
                    });
             
                DevToDev.Analytics.InAppPurchase(ActivePivot.ShopName,ActivePivot.Description, 1, ActivePivot.Cost, "Gold");
                ShopManager.Activate(balances);
            }
            else
            {
                Debug.Log("Not Enought gold.");
            }
            
            // Runs after success or failure, rebuilding the shop menu slots so limits reflect the
            // new history.
            SetActive(false);
            GameUIManager.Instance.GetController<ShopCanvasUIController>().GetController<ShopMenuUIController>().CreateSlots(-1);
        }
    }
}
