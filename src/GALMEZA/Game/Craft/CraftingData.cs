/*
 * Persisted state of one running craft, stored through SQLite4Unity3d with InstanceId as the
 * primary key. The constructor sets EndTime to the start plus SingleCraftTime times Multiplier
 * seconds. The Ignore-marked members are computed on every read. They give remaining time and
 * progress against TimeManager.CurrentDateTime, and the Progress or Take state. They also give the
 * pivot and cost rows queried from the balance database by PivotRecepieId.
 */
using SQLite4Unity3d;
using System;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.UI;

namespace GALMEZA.Game.Craft
{
    [Serializable]
    public class CraftingData
    {
        /// <summary>
        /// -1 means no instance has been assigned yet; IsInitialized tests for it, and the
        /// parameterless constructor leaves it in place.
        /// </summary>
        private int _instanceId = -1;

        [SQLite4Unity3d.PrimaryKey]
        public int InstanceId
        {
            get
            {
                return _instanceId;
            }
            set
            {
                _instanceId = value;
            }
        }
        public DateTime _startTime;
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;
            }
        }
        public DateTime _endTime;
        public DateTime EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                _endTime = value;
            }
        }

        /// <summary>
        /// Ignore keeps these computed members out of the table's columns.
        /// </summary>
        [SQLite4Unity3d.Ignore]
        public TimeSpan TotalTime => EndTime - StartTime;
        [SQLite4Unity3d.Ignore]
        public TimeSpan CurrentTime => EndTime - TimeManager.CurrentDateTime;
        /// <summary>
        /// Progress is elapsed time over total time: a 60 s craft with 15 s left gives (60 - 15) /
        /// 60 = 0.75. It passes 1 once EndTime is behind the clock. A zero-length craft divides by
        /// zero seconds in double arithmetic, which yields infinity or NaN rather than an
        /// exception.
        /// </summary>
        [SQLite4Unity3d.Ignore]
        public float Progress => (float)((TotalTime - CurrentTime).TotalSeconds / TotalTime.TotalSeconds);
        public int _pivotRecepieId;

        public int PivotRecepieId
        {
            get
            {
                return _pivotRecepieId;
            }
            set
            {
                _pivotRecepieId = value;
            }
        }
        
        public float _singleCraftTime;
        public float SingleCraftTime
        {
            get
            {
                return _singleCraftTime;
            }
            set
            {
                _singleCraftTime = value;
            }
        }

        public int _multiplier;
        public int Multiplier
        {
            get
            {
                return _multiplier;
            }
            set
            {
                _multiplier = value;
            }
        }

        /// <summary>
        /// For singleCraftTime 2.5 and multiplier 4, EndTime is currenTime plus 10 seconds.
        /// </summary>
        public CraftingData(int instanceId, int recepieId, float singleCraftTime, int multiplier, DateTime currenTime)
        {
            InstanceId = instanceId;
            PivotRecepieId = recepieId;
            SingleCraftTime = singleCraftTime;
            Multiplier = multiplier;
            StartTime = currenTime;
            EndTime = currenTime.AddSeconds(singleCraftTime * multiplier);
        }
        
        /// <summary>
        /// Lets instances be created before their properties are set, as SQLite4Unity3d does when
        /// it reads rows; InstanceId stays -1 until assigned.
        /// </summary>
        public CraftingData() {}
        
        /// <summary>
        /// Both lists are queried afresh on every read; nothing is cached.
        /// </summary>
        [SQLite4Unity3d.Ignore]
        public CraftPivot[] CraftingPivots => DataBaseManager.BalanceDataBase.GetRecords<CraftPivot, CraftPivot>(piv => piv.RecepieId == PivotRecepieId);
        [SQLite4Unity3d.Ignore]
        public CraftRecord[] Records => DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord>(rec => rec.RecepieId == PivotRecepieId);

        [SQLite4Unity3d.Ignore]
        public UI.CraftPanelUIController.CraftStates CraftState
        {
            get
            {
                // Anything below 1 is still running. Reaching 1 or more, and NaN (which fails the
                // comparison), gives Take.
                if (Progress < 1f)
                {
                    return GALMEZA.Game.Craft.UI.CraftPanelUIController.CraftStates.Progress;
                }
                else
                {
                    return GALMEZA.Game.Craft.UI.CraftPanelUIController.CraftStates.Take;
                }
            }
        }

        public bool IsInitialized => InstanceId != -1;
        
        public override string ToString()
        {
            // CraftingPivots is read twice here, so each call runs two database queries.
            return string.Format("StartTime: {0} ; EndTime: {1}; IsInitialized:{2} ; CraftingPivots.Lenght: {3}",
                StartTime, EndTime, IsInitialized, CraftingPivots ==null ? 0 : CraftingPivots.Length );
        }
    }
}
