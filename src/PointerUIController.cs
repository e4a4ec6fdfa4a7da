/*
 * Drives a labelled pointer on the global map: Init aims its canvas at the map camera and starts
 * with the title hidden.
 */
using UnityEngine;
using UnityEngine.UI;

using GALMEZA.Portable.Singletons;
using GALMEZA.Game.Boating.GlobalMap;

public class PointerUIController : MonoBehaviour
{
    public Canvas canvas;
    public Image pointerImage;
    public Text title;

    public LookAt lookAt;

    public void Init()
    {
        canvas.worldCamera = SingletonMonoBehaviour<GlobalMapController>.Instance.camera;
        SetTitle();
    }

    /// <summary>
    /// A null or empty string hides the title instead of showing a blank label.
    /// </summary>
    public void SetTitle(string data = null)
    {
        if(string.IsNullOrEmpty(data))
        {
            title.enabled = false;
            return;
        }
        title.enabled = true;
        title.text = data;
    }

    /// <summary>
    /// A null sprite hides the pointer image instead of showing an empty one.
    /// </summary>
    public void SetIcon(Sprite sprite = null)
    {
        if(sprite == null)
        {
            pointerImage.enabled = false;
            return;
        }
        pointerImage.enabled = true;
        pointerImage.sprite = sprite;
    }
}
