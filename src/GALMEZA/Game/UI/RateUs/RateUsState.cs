/*
 * Four states for a rate-us answer, with None as the default zero value.
 */
namespace GALMEZA.Game.UI.RateUs
{
    public enum RateUsState
    {
        None,
        No,
        Later,
        Yes
    }
}
