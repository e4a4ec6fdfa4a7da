/*
 * Two choices, Active or Completed, for picking a quest tab in the UI.
 */
namespace GALMEZA.Game.UI.Quest
{
    public enum TabType
    {
        Active,
        Completed
    }
}
