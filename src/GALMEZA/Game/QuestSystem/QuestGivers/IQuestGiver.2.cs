/*
 * Declares an object carrying a settable quest ID that can be told to check its triggers.
 */
namespace GALMEZA.Game.QuestSystem.QuestGivers
{
    public interface IQuestGiver
    {
        int QuestID { get; set; }
        void CheckTriggers();
    }
}
