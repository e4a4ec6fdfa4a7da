/*
 * Flashes a graphic. Call sets it to the target color, then a coroutine eases it back toward the
 * default color for about Speed times three seconds. Disabling the component puts the default
 * color back at once.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;


public class GraphicTint : MonoBehaviour
{
    public MaskableGraphic TargetGraphic;
    [SerializeField]
    private Color _targetColor;

    private IEnumerator _tint;

    [SerializeField]
    private Color _defaultColor = Color.white;
    [SerializeField]
    public float Speed = 1;


    private void Reset()
    {
        Init();
    }

    [ContextMenu("Init")]
    private void Init()
    {
        if (!TargetGraphic)
        {
            TargetGraphic = GetComponent<Image>();
        }

        if (TargetGraphic)
        {
            _defaultColor = TargetGraphic.color;
        }
    }
    void OnDisable()
    {
        TargetGraphic.color = _defaultColor;
    }
    [ContextMenu("Call")]
    public void Call()
    {
        // Stopping the running tint first keeps two coroutines from writing the color at once.
        if (_tint != null)
        {
            StopCoroutine(_tint);
        }

        _tint = Tint();
        StartCoroutine(_tint);
    }

    IEnumerator Tint()
    {
        if (Speed == 0)
        {
            yield break;
        }
        TargetGraphic.color = _targetColor;

        // Example: with Speed 2, the loop runs until 6 seconds of frame time have accumulated, and
        // each frame closes Time.deltaTime * 2 of the remaining gap. Speed 0 skips the flash
        // entirely.
        for (float i = 0; i < Speed * 3; i += Time.deltaTime)
        {
            TargetGraphic.color = Color.Lerp(TargetGraphic.color, _defaultColor, Time.deltaTime * Speed);

            yield return null;
        }

        _tint = null;
    }
}
