/*
 * Where the verification server listens: host name or IP address, and TCP port.
 */
namespace GALMEZA.Billing.Verification
{
    public class ConnectionInfo
    {
        public ConnectionInfo(string host, int port)
        {
            Host = host;
            Port = port;
        }

        public string Host { get; private set; }
        public int Port { get; private set; }
    }
}
