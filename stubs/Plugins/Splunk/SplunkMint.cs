// Stand-in of the Splunk MINT crash-reporting SDK binding (an ISplunkBehavior): no service is
// reached; the session and every reported exception are written to the log.
using UnityEngine;

namespace GALMEZA.Plugins.Splunk
{
    public class SplunkMint : ISplunkBehavior
    {
        public void InitAndStartSession(string apiKey, bool enableDebug)
        {
            Debug.Log("[Splunk] session started");
        }

        public void LogException(string msg, string cause)
        {
            Debug.Log("[Splunk] exception: " + msg + " | " + cause);
        }

        public void CreateCrash()
        {
            Debug.Log("[Splunk] crash");
        }

        public void SetUserID(string info)
        {
            Debug.Log("[Splunk] user " + info);
        }
    }
}
