/*
 * Declares a source that returns its quests as a List of QuestUnit.
 */
using System.Collections.Generic;
using GALMEZA.Game.QuestSystem;

namespace GALMEZA.Game.UI.Quest
{
	public interface IQuestCollection
	{
		List<QuestUnit> GetCollection();
	}
}
