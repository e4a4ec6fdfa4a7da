/*
 * Holds a world-space canvas's camera, a fill bar and a label, each set by its own method.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleWorldCanvas : MonoBehaviour
{
    [SerializeField] private Canvas _canvas;
    [SerializeField] private Image _fillImage;
    [SerializeField] private Text _text;

    public void Init(Camera camera)
    {
        _canvas.worldCamera = camera;
    }
    public void SetFill(float percents)
    {
        // Image.fillAmount is clamped to the range 0 to 1.
        _fillImage.fillAmount = percents;
    }

    public void SetText(string data)
    {
        _text.text = data;
    }
}
