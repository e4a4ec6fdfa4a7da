using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Plugins.Splunk
{
    /// <summary>
    /// Reports the game's handled errors to the Splunk crash service through the platform's
    /// ISplunkBehavior, started with the session on Awake. SendException also writes the error to
    /// the log.
    /// </summary>
    public class SplunkController : SingletonMonoBehaviour<SplunkController>
    {
        [SerializeField]
        private string _apiKey;
        [SerializeField]
        private bool _enableDebug;

        private ISplunkBehavior _behavior;

        protected override void OnAwake()
        {
            _behavior = new SplunkMint();
            _behavior.InitAndStartSession(_apiKey, _enableDebug);
        }

        public void LogException(string message, string cause)
        {
            _behavior.LogException(message, cause);
        }

        public void SendException(string message, string cause)
        {
            Debug.LogError(message + " " + cause);
            _behavior.LogException(message, cause);
        }
    }
}
