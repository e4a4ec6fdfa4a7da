/*
 * Writes each Google Play connection result into a Text field, either a success message or the
 * failure code; with no Text assigned, the result is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class GooglePlayConnectionListener : MonoBehaviour
{
    [SerializeField] private Text _text;

    private void OnEnable()
    {
        GooglePlayConnection.ActionConnectionResultReceived += ConnectionResultListener;
    }

    private void OnDisable()
    {
        GooglePlayConnection.ActionConnectionResultReceived -= ConnectionResultListener;
    }

    private void ConnectionResultListener(GooglePlayConnectionResult result)
    {
        if (!_text)
        {
            return;
        }

        _text.text = result.IsSuccess ? "Connected!" : "Connection failed with code: " + result.code;
    }
}
