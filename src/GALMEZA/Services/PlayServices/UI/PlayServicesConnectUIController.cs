/*
 * Prompts the player to connect to Google Play through a small dialog that is shown only while
 * disconnected. Its state is set from the connection on enable and then follows each OnConnect
 * result, hiding on success and showing again on failure. The confirm action calls
 * GoogleServicesManager.Connect, and the cancel button reads Skip.
 */
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Services.PlayServices;

namespace GALMEZA.Services.PlayServices.UI
{
    public class PlayServicesConnectUIController : UIController
    {
        void OnEnable()
        {
            SetActive(!GooglePlayConnection.Instance.IsConnected);
            GoogleServicesManager.OnConnect += ListenConnect;
        }

        void OnDisable()
        {
            GoogleServicesManager.OnConnect -= ListenConnect;
        }

        public void ListenConnect(bool state)
        {
            SetActive(!state);
        }

        public void Connect()
        {
            SingletonMonoBehaviour<GoogleServicesManager>.Instance.Connect();
        }

        /// <summary>
        /// A GameDialog is created only to show the prompt, so a hide request with no instance does
        /// nothing.
        /// </summary>
        public override void SetActive(bool state)
        {
            if (GameDialog.HasInstance)
            {
                Show(state);
            }
            else if (state)
            {
                GameDialog.CreateInstance(this, () =>
                {
                    Show(state);
                });
            }
        }

        public void Show(bool state)
        {
            var window = GameDialog.Instance.GetDialog(GameDialog.Size.Small);
            window.SetActive(state);

            window.SetError("Google Play Connection", "To use all game features you should connect to google play servicies.");
            window.SetActions(Connect, null);
            window.SetCancelText("Skip");
        }
    }
}
