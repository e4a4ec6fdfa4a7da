/*
 * Describes one quest condition: its action type, the object IDs it targets and free-form string
 * data, from which progress text and a sprite name are read.
 */
using System.Collections.Generic;

namespace GALMEZA.Game.QuestSystem.Configuration
{
	public class QuestCondition
	{
		public ActionType QuestAction;
		public List<int> ObjectIDs;
		public Dictionary<string, string> AdditionalData;

		public virtual string GetProgress()
		{
			string retValue = string.Empty;

			// A missing key yields an empty string; a null AdditionalData throws.
			if (AdditionalData.ContainsKey("progress"))
			{
				retValue = AdditionalData["progress"];
			}

			return retValue;
		}

		public virtual string GetSpriteName()
		{
			string retValue = string.Empty;

			if (AdditionalData.ContainsKey("SpriteName"))
			{
				retValue = AdditionalData["SpriteName"];
			}

			return retValue;
		}
	}
}
