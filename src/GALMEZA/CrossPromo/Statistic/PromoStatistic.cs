/*
 * Sends banner show and click events to a statistics server as CrossPromoRequestStruct packets
 * over one TCP socket. The constructor creates an IPv4 socket and begins an asynchronous connect.
 * Sends are also asynchronous and only log their outcome. An event that arrives while the socket
 * is not connected is dropped. Unless a connect is already running, that event also triggers a
 * fresh socket and a reconnect.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Net;

namespace GALMEZA.CrossPromo.Statistic
{
	//Sender for statistics information
	public class PromoStatistic
	{
		Socket _socket;
		IPEndPoint _serverEndPoint;
		/// <summary>
		/// Written on the async callback thread and read on the caller's thread, so it is volatile;
		/// it prevents a second concurrent connect.
		/// </summary>
		volatile bool _connecting;
        public PromoStatistic(string IPAdress, int port)
		{
            CreateConnection(IPAdress,port);
            Connect(IPAdress, port);
		}

		bool HasInternetConnection
		{
			get
			{
				return Application.internetReachability != NetworkReachability.NotReachable;
			}
		}

		~PromoStatistic()
		{
			CloseConnetion();
		}



        /// <summary>
        /// The parameters are not used and the target is always _serverEndPoint, which is why Send
        /// can call Connect(null, 0).
        /// </summary>
        public void Connect(String IPAdress, int port)
        {
            if (_connecting || _socket == null)
                return;
            // The socket is captured locally, so the callback ends the connect on the socket it
            // started even if _socket is replaced meanwhile.
            Socket socket = _socket;
            _connecting = true;
            try
            {
                socket.BeginConnect(_serverEndPoint, new AsyncCallback((a) =>
                {
                    try
                    {
                        socket.EndConnect(a);
                        Debug.Log("Socket connected " + socket.Connected);
                    }
                    catch (Exception ex)
                    {
                        Debug.Log(ex.Message);
                    }
                    _connecting = false;
                }), null);
            }
            catch (Exception ex)
            {
                // The flag is reset here too, since a synchronous failure never reaches the
                // callback.
                _connecting = false;
                Debug.Log(ex.Message);
            }
        }

        public void CreateConnection(String IPAdress, int port)
        {
             _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // IPAddress.Parse accepts only a numeric address and throws FormatException otherwise,
            // which propagates out of the constructor.
            _serverEndPoint = new IPEndPoint(IPAddress.Parse(IPAdress), port);
        }

        public void CloseConnetion()
        {
            if (_socket != null)
            {
                try
                {
                    // Shutdown throws on a socket that never connected; the error is logged and
                    // Close still runs.
                    _socket.Shutdown(SocketShutdown.Both);
                }
                catch (Exception se)
                {
                    Debug.Log(se.Message);
                }
                _socket.Close();
                _socket = null;
            }
        }


        public void Send(int versionNum, int applicationID, string bannerID, byte cmdType)
        {
            Debug.Log("Try send for " + bannerID + " " + cmdType);
            if (_socket == null || !_socket.Connected)
            {
                Debug.Log("Failed to send for " + bannerID + " " + cmdType);
                if (!_connecting)
                {
                    // The old socket is discarded, a new one is built from the saved endpoint and
                    // a connect is started. The current event is not queued.
                    CloseConnetion();
                    CreateConnection(_serverEndPoint.Address.ToString(), _serverEndPoint.Port);
                    Connect(null, 0);
                }
                return;
            }
            CrossPromoRequestStruct request = new CrossPromoRequestStruct() { VersionNum = versionNum, CmdType = cmdType, ApplicationID = applicationID, BannerID = bannerID };
            byte[] data = request.CreateData();
            SendData(data);
        }

        private void SendData(byte[] bytes)
        {
            // Without network reachability the packet is discarded silently.
            if (HasInternetConnection)
            {
                try
                {
                    // A local copy for the same reason as in Connect: the callback must end the
                    // send on this socket.
                    Socket socket = _socket;
                    socket.BeginSend(bytes, 0, bytes.Length, 0, new AsyncCallback((a) =>
                    {
                        try
                        {
                            socket.EndSend(a);
                            Debug.Log("<color=#800000ff>Send is </color> " + a.IsCompleted);
                        }
                        catch (Exception ex)
                        {
                            Debug.Log("<color=#800000ff>Sending fail : </color> " + ex.Message);
                        }
                    }), null);
                }
                catch (Exception e)
                {
                    Debug.Log("<color=#800000ff>Sending fail : </color> " + e.Message);
                }
            }
        }

        //Send show banner
        public void SendShow(int versionNum, int applicationID, string bannerID)
		{
			Send(versionNum,applicationID,bannerID,(byte)PromoCmd.SHOW_BANNER);
		}

		//Send click on banner
		public void SendClick(int versionNum, int applicationID, string bannerID)
		{
			Send(versionNum,applicationID,bannerID,(byte)PromoCmd.CLICK_BANNER);
		}
	}
}
