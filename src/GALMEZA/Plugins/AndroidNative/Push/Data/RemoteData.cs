/*
 * Holds one received push message: its id, title, body and the remaining key/value fields. All of
 * these are set once in the constructor.
 */
using System.Collections.Generic;

namespace GALMEZA.Plugins.AndroidNative.Push.Data
{
    public sealed class RemoteData
    {
        /// <summary>
        /// Stores the message's extra fields by key; notification handlers read their triggers from
        /// this dictionary.
        /// </summary>
        public Dictionary<string, string> recievedData { get; private set; }

        public string Title
        {
            get; private set;
        }

        public string Message
        {
            get; private set;
        }

        public string MessageID
        {
            get; private set;
        }

        public RemoteData(string messageID, string title, string msg, Dictionary<string, string> recievedData)
        {
            this.recievedData = recievedData;
            Title = title;
            Message = msg;
            MessageID = messageID;
        }
    }
}
