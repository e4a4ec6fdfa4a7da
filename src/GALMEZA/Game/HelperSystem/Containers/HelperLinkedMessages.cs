/*
 * Fixed lookup from a workbench-placed message type to the inventory messages linked to it; for
 * example, WorkbenchEatPlaced maps to InventoryOpenEat.
 */
using System.Collections.Generic;

namespace GALMEZA.Game.HelperSystem.Containers
{
    public static class HelperLinkedMessages
    {
        /// <summary>
        /// Returns the matching entry's list itself rather than a copy, so a caller's changes alter
        /// the table for every later call. For a type with no entry it returns null, not an empty
        /// list.
        /// </summary>
        public static List<HelperMessageType> GetLinkedMessages(HelperMessageType message)
        {
            LinkedMessage msg = _messages.Find(x => x.MessageType == message);
            if(msg != null)
            {
                return msg.LinkedMessages;
            }
            return null;
        }

        internal class LinkedMessage
        {
            public HelperMessageType MessageType;
            public List<HelperMessageType> LinkedMessages;
        }

        /// <summary>
        /// Static table built once on first use; each type appears in one entry, so Find's first
        /// match is the only match.
        /// </summary>
        private static List<LinkedMessage> _messages = new List<LinkedMessage>
        {
            new LinkedMessage { MessageType = HelperMessageType.WorkbenchEatPlaced, LinkedMessages = new List<HelperMessageType>()
            {
                HelperMessageType.InventoryOpenEat
            }},
            new LinkedMessage { MessageType = HelperMessageType.WorkbenchSmithyPlaced, LinkedMessages = new List<HelperMessageType>()
            {
                HelperMessageType.InventoryOpenWeapons
            }},
            new LinkedMessage { MessageType = HelperMessageType.WorkbenchWoodPlaced, LinkedMessages = new List<HelperMessageType>()
            {
                HelperMessageType.InventoryOpenConstructions
            }}
        };
    }
}
