/*
 * Serializable pairing of an inventory record with a float rate.
 */
using GALMEZA.Game.DataBase;
using UnityEngine;

namespace GALMEZA.Game.Interact
{
    [System.Serializable]
    public struct PairInvenyoryRecordRate
    {
        public InventoryRecord record;

        public float rate;
    }
}
