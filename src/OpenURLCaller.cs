/*
 * Opens a web link through Application.OpenURL, from the serialized url or a passed string.
 */
using UnityEngine;

public class OpenURLCaller : MonoBehaviour
{
    [SerializeField]
    private string url = string.Empty;

    public void OnClick()
    {
        Application.OpenURL(url);
    }

    public void OnClick(string url)
    {
        Application.OpenURL(url);
    }
}
