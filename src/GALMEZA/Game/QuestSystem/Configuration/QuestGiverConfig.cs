/*
 * Pairs a quest ID with named on/off triggers, read from JSON by DummyDataService.
 */
using System.Collections.Generic;

namespace GALMEZA.Game.QuestSystem.Configuration
{
	public class QuestGiverConfig
	{
		public int QuestID;
		public Dictionary<string,bool> Triggers;
	}
}
