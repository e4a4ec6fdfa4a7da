/*
 * Interaction icon kinds: TakeIcon through Plant count 0 to 8, then XMass is pinned at 10 and
 * MenuIcon follows as 11.
 */
namespace GALMEZA.Game.Interact
{
    public enum IconPath
    {
        TakeIcon,
        BoatIcon,
        FireIcon,
        SleepIcon,
        CollarIcon,
        WorkbenchIcon,

        FeedIcon,
        Dialogue,
        Plant,

        XMass = 10,
        MenuIcon,
    }
}
