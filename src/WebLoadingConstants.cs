using UnityEngine;

//Format for http request
public static class WebLoadingConstants
{
    public const string SERVER_IP_FORMAT = "http://{0}:{1}";
    public const string FILE_KEY = "/?file=";

    public static string GetServerIP(string IP, string port)
    {
        return string.Format(SERVER_IP_FORMAT, IP, port);
    }

    public static string GetLoadFileURL(string serverIP, string path)
    {
        return string.Format(serverIP + FILE_KEY + path);
    }
}
