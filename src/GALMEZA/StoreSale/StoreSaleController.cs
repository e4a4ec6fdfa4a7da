/*
 * Loads the store sale configuration and exposes its first entry. OnAwake starts a download. On
 * success the JSON is parsed, its raw text is cached in PlayerPrefs and it is announced through
 * OnLoadedConfig. On a network error the last cached copy, if there is one, is parsed and
 * announced instead. SaleConfig turns day.month.year strings into dates and says whether a sale is
 * running and how long is left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.StoreSale
{
    public class StoreSaleController : SingletonMonoBehaviour<StoreSaleController>
    {
        private string _textConfig;
        private SaleConfigStorage _config;

        [SerializeField] private bool _isTest;
        private double _mockDate = 1;

        private const string URL = "http://203.0.113.10/actionConfig";

        private const string SALE_CFG = "SALE_CFG";

        public SaleConfigStorage ConfigStorage
        {
            get { return _config; }
        }

        public event Action<SaleConfigStorage> OnLoadedConfig;

        /// <summary>
        /// Returns null when nothing is loaded or the list is empty; otherwise it returns the first
        /// entry.
        /// </summary>
        public SaleConfig GetFistConfig()
        {
            if (ConfigStorage == null)
            {
                return null;
            }

            if (ConfigStorage.ActionSurvival == null || ConfigStorage.ActionSurvival.Length == 0)
            {
                return null;
            }

            return ConfigStorage.ActionSurvival[0];
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            StartCoroutine(GetSaleConfig());
        }

        /// <summary>
        /// Builds a one-entry sale for a random SKU that runs from today for _mockDate days. Dates
        /// are written as day.month.year so that GetDate can parse them back.
        /// </summary>
        private void CreateMockConfig()
        {
            var mockSKU = new List<string>{"coins100.50","coins200.50","coins500.30","coins1000.50","coins1000.70","coins2000.40","coins2000.60", "coins6000.30", "coins6000.80"};

            _config = new SaleConfigStorage();
            _config.ActionSurvival = new SaleConfig[1];
            var start = string.Format("{0}.{1}.{2}", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year);
            // With _mockDate at 1, the end falls on tomorrow, at midnight once it is parsed.
            var end = string.Format("{0}.{1}.{2}", DateTime.Now.AddDays(_mockDate).Day, DateTime.Now.AddDays(_mockDate).Month, DateTime.Now.AddDays(_mockDate).Year);

            _config.ActionSurvival[0] = new SaleConfig(
                mockSKU.PeekRandom(),
                "1",
                start,
                end);
        }

        private IEnumerator GetSaleConfig()
        {
            using (var www = new WWW(URL))
            {
                yield return www;
                // Any error falls back to the PlayerPrefs copy; if no copy was saved, no event is
                // raised.
                if (www.error != null)
                {
                    GetConfigFromPrefs();
                    yield break;
                }
                _textConfig = www.text;
                _config = JsonUtility.FromJson<SaleConfigStorage>(_textConfig);

                // Saving comes before raising the event, so the cache already holds this text
                // while subscribers run.
                WriteConfig();
                RaiseOnLoadedConfig();
            }
        }


        private void RaiseOnLoadedConfig()
        {
            // Subscribers added after this point miss the event and have to read ConfigStorage.
            if (OnLoadedConfig != null) OnLoadedConfig(_config);
        }

        private void GetConfigFromPrefs()
        {
            string s = PlayerPrefs.GetString(SALE_CFG, string.Empty);

            if (!string.IsNullOrEmpty(s))
            {
                _config = JsonUtility.FromJson<SaleConfigStorage>(s);
                RaiseOnLoadedConfig();
            }
        }

        private void WriteConfig()
        {
            // Stores only when parsing produced a config, and it writes the raw downloaded text.
            if (_config != null)
            {
                PlayerPrefs.SetString(SALE_CFG, _textConfig);
            }
        }
    }

    [Serializable]
    public sealed class SaleConfigStorage
    {
        public SaleConfig[] ActionSurvival;
    }


    [Serializable]
    public sealed class SaleConfig
    {
        public string SKU;
        public bool Active;
        public DateTime StartDate;
        public DateTime EndDate;

        public SaleConfig(string sku, string active, string startDate, string endDate)
        {
            SKU = sku;
            // Only the exact string "1" counts as active.
            Active = active == "1";
            StartDate = GetDate(startDate);
            EndDate = GetDate(endDate);
        }

        private DateTime GetDate(string date)
        {
            // Parts are read as day, month and year. Fewer than three parts, a non-numeric part or
            // an impossible date throws.
            var splitStr = date.Split('.');
            int day = int.Parse(splitStr[0]);
            int month = int.Parse(splitStr[1]);
            int year = int.Parse(splitStr[2]);

            return new DateTime(year, month, day);
        }

        public bool IsAvailable()
        {
            // Start is inclusive and end exclusive; parsed dates fall at midnight, so a sale ends
            // as its end day begins.
            var isStart = DateTime.Compare(DateTime.Now, StartDate) >= 0;
            var isEnd = DateTime.Compare(DateTime.Now, EndDate) < 0;
            return isStart && isEnd;
        }


        public TimeSpan GetTimeToEnd()
        {
            return EndDate - DateTime.Now;
        }

        public string GetTimer()
        {
            var span = GetTimeToEnd();
            var s = string.Format("{0}h:{1}m:{2}s", Mathf.FloorToInt((float)span.TotalHours), span.Minutes, span.Seconds);

            // Under a day the timer shows hours, minutes and seconds, such as 5h:3m:9s. From one
            // day up it shows days, so 1 day, 2 hours and 30 minutes becomes 1d:2h:30m.
            if (span.TotalDays >= 1)
            {
                s = string.Format("{0}d:{1}h:{2}m", Mathf.FloorToInt((float)span.TotalDays), span.Hours, span.Minutes);
            }

            return s;
        }
    }
}
