/*
 * Asks BannerController to show the attached view, either on Start when ShowOnStart is set or from
 * the component's context menu, and does nothing when no view is assigned.
 */
using GALMEZA.CrossPromo;
using GALMEZA.CrossPromo.UI;
using UnityEngine;

public class BannerCaller : MonoBehaviour
{
    public BannerView _attachedView;
    public bool ShowOnStart = false;
    private void Start()
    {
        if(ShowOnStart)
            Call();
    }

    [ContextMenu("Call")]
    void Call()
    {
        if(!_attachedView)
            return;
        
        BannerController.Instance.Show(_attachedView);
    }
}
