/*
 * Drives the daily bonus window. On enable it fills every day view and fills them again whenever
 * DailyBonusData raises OnShowStateChanged. Btn_recieve grants the next reward through the shop,
 * saves the inventory, advances the day and reveals the close button. Btn_close unloads the
 * DailyBonus scene.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Shop;
using GALMEZA.Services.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GALMEZA.Services.DailyBonus.UI
{
    public class DailyBonusUIController : MonoBehaviour
    {
        [SerializeField] GameObject _buttonTake;
        [SerializeField] GameObject _buttonClose;
        [SerializeField] DailyBonusContentView[] _views;
        private const string localizationBaseKey = "Day ";
        
        private void OnEnable()
        {
            SetViews();
            DailyBonusData.OnShowStateChanged += SetViews;
        }

        private void OnDisable()
        {
            DailyBonusData.OnShowStateChanged -= SetViews;
        }

        void	SetViews()
        {
            _buttonClose.SetActive(false);
            // An analytics event is sent on every refresh, including each show-state change.
            AnalyticsService.SendEvent("DailyBonus", "Day", DailyBonusData.CurrentDay.ToString());
            
            // View i shows day i+1: for i 0 that is key "Day 1" and balance 1. A view is marked
            // received when i is below WeekDay, so WeekDay 3 marks the first three views.
            for (int i = 0; i < _views.Length; i++)
            {
                _views[i]
                        .SetTitle(localizationBaseKey + (i + 1))
                        .SetBalance(DailyBonusData.GetBalance(i + 1))
                        .SetState(i < DailyBonusData.WeekDay);
            }
        }

        public void	Btn_close()	=> SceneManager.UnloadSceneAsync("DailyBonus");

        public void Btn_recieve()
        {
            // The granted day wraps after seven: WeekDay 3 grants day 4's balance, while WeekDay 7
            // grants day 1's (7+1-7).
            ShopManager.Activate(DailyBonusData.GetBalance(DailyBonusData.WeekDay + 1 + (DailyBonusData.WeekDay == 7 ? -7 : 0)));
            DataBaseManager.GameDataBase.Write<InventoryRecord>();
            DailyBonusData.NextDay();
            _buttonClose.SetActive(true);
        }
    }
}
