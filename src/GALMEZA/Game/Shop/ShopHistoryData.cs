/*
 * Stores one purchase-count row per shop offer in the SQLite game database, keyed by ShopId. The
 * last transaction time is kept as an invariant-culture string.
 */
using System;
using System.Globalization;
using SQLite4Unity3d;

namespace GALMEZA.Game.Shop
{
    public class ShopHistoryData 
    {
        [PrimaryKey] 
        public int ShopId { get; set; }
        
        public int TransactionsCount { get; set; }

        public DateTime TransactionTime
        {
            get
            {
                // The DateTime is parsed from the string on first read and cached; an empty string
                // leaves the default value.
                if (m_transactionTime == default && !string.IsNullOrEmpty(TransactionTimeString))
                {
                    m_transactionTime = DateTime.Parse(TransactionTimeString, CultureInfo.InvariantCulture);
                }

                return m_transactionTime;
            }
            set { TransactionTimeString = value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// TransactionTime writes this string and reads it back.
        /// </summary>
        public string TransactionTimeString { get; private set; }
        
        private DateTime m_transactionTime;
    }
}
