/*
 * Base class for helper conditions: subclasses set _messageType and decide in IsAvailable whether
 * that message may be shown now.
 */
namespace GALMEZA.Game.HelperSystem
{
    public abstract class AbstractHelperCondition : IHelperUnit
    {
        protected HelperMessageType _messageType;
        public abstract bool IsAvailable();
    
        public HelperMessageType GetHelperMessageID()
        {
            return _messageType;
        }
    }
}
