/*
 * Declares session start from an API key and debug flag, exception logging, crash creation and
 * setting a user ID.
 */
namespace GALMEZA.Plugins.Splunk
{
    public interface ISplunkBehavior
    {
        void InitAndStartSession(string apiKey, bool enableDebug);
        void LogException(string msg, string cause);
        void CreateCrash();
        void SetUserID(string info);
    }
}
