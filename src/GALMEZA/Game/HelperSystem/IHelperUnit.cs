/*
 * Lets an object report the helper message id tied to it.
 */
namespace GALMEZA.Game.HelperSystem
{
    public interface IHelperUnit
    {
        HelperMessageType GetHelperMessageID();
    }
}
