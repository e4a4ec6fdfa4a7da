/*
 * Item reward built from an id|count string. When applied, it gives that many of the item to the
 * inventory.
 */
using System;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.DataBase;

namespace GALMEZA.Game.QuestSystem.Rewards {
	public class ItemReward : RewardItem {

		private const string LOCALIZATION_KEY = "Rewards.Item";
		private const string SEPARATOR = "|";

		private int _itemID;
		private int _itemCount;

		/// <summary>
		/// "12|3" yields item 12 with count 3. A string without both numeric parts throws during
		/// parsing. The raw string stays in _value.
		/// </summary>
		public ItemReward(string data) {
			_value = data;
			string[] dataUnit = data.Split('|');
			_itemID = int.Parse(dataUnit[0]);
			_itemCount = int.Parse(dataUnit[1]);
			RewardType = "Item";
		}

		public override string GetInfo() {
			return _itemCount.ToString();
		}

		public override string GetSprite() {
			return GALMEZA.Game.DataBase.DataBaseManager.ToSprite(_itemID).name;
		}

		public override void ApplyReward() {
			base.ApplyReward();
			InventoryRecord record = new InventoryRecord() {
				Count = _itemCount,
				Id = _itemID,
				Name = DataBaseManager.ToName(_itemID)
			};
			InventoryManager.AddInventoryRecordNoLimit(record);
			IsRewardApplied = true;
		}

	}
}
