/*
 * Numbers one-off game events; WreckOfTheShip is the only member, at 0.
 */
namespace GALMEZA.Game.Events
{
    public enum GameEvents
    {
        WreckOfTheShip = 0
    }
}
