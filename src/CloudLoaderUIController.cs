/*
 * Shows a small dialog while CloudServicesManager reports a restore in progress and hides it when
 * the state clears. Its cancel button drops the manager's pending callbacks and closes the dialog.
 */
using UnityEngine;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine.UI;

public class CloudLoaderUIController : UIController
{
    void OnEnable()
    {
        CloudServicesManager.OnStateChanged += SetActive;
    }

    void OnDisable()
    {

        CloudServicesManager.OnStateChanged -= SetActive;
    }

    public override void SetActive(bool state)
    {
        if (GameDialog.HasInstance)
        {
            Show(state);
        }
        else
        {
            // With no instance, one is created and the dialog is shown from its callback, even
            // when the state is false.
            GameDialog.CreateInstance(this, () =>
            {
                Show(state);
            });
        }
    }

    public void CancelFetching()
    {
        CloudServicesManager.Instance.ClearCallbacks();
        SetActive(false);
    }

    public void Show(bool state)
    {
        var window = GameDialog.Instance.GetDialog(GameDialog.Size.Small);
        window.SetActive(state);

        window.SetError("Fetching saved data.", "Previous variants of saves was found. Restoring saved data backup.");
        window.SetActions(null, CancelFetching);
        window.SetCancelText("Cancel");
    }
}
