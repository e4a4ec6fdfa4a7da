/*
 * Shows a radial fill indicator over a world position. It fills from 0 to 1 over args.Time
 * seconds, then hides and invokes the callback. Init cancels any running fill before starting a
 * new one, so only one pickup runs at a time and a cancelled pickup never calls its callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PuckupProgressArgs : IEffect2DArgs
{
    public string Name => "Puckup progress effect";

    public Vector3 WorldPosition;
    public float Time;
    public Action Callback;
}

public class EffectPickupProgress : MonoBehaviour
{
    [SerializeField] private UnityEngine.UI.Image pickupIndicator;
    [SerializeField] private RectTransform _canvRect;

    private bool _inProgress;
    private PuckupProgressArgs _args;

    public void Init(IEffect2DArgs args)
    {
        if (_inProgress)
        {
            StopCoroutine(pickup);
            pickup = null;
        }

        _inProgress = true;
        _args = (PuckupProgressArgs) args;
        pickup = Pickup();
        StartCoroutine(pickup);
    }

    private IEnumerator pickup;

    private IEnumerator Pickup()
    {
        pickupIndicator.gameObject.SetActive(true);
        var viewPos = (Vector2) Camera.main.WorldToViewportPoint(_args.WorldPosition);
        // Viewport coordinates (0..1) are scaled by the canvas size and lossy scale to give a
        // screen position; for example, viewport (0.5, 0.5) on an 800x600 canvas at scale 1 gives
        // (400, 300).
        var canvasPos = new Vector2(_canvRect.sizeDelta.x * viewPos.x * _canvRect.lossyScale.x,
            _canvRect.sizeDelta.y * viewPos.y * _canvRect.lossyScale.y);
        pickupIndicator.transform.position = canvasPos;
        // Each frame adds deltaTime/Time, so with Time = 2 at 60 fps the fill steps by about
        // 0.0083 and finishes after about 120 frames; the loop exits before fillAmount is set to
        // exactly 1.
        for (var i = 0f; i < 1f; i += Time.deltaTime / _args.Time)
        {
            pickupIndicator.fillAmount = i;
            yield return null;
        }

        pickupIndicator.gameObject.SetActive(false);

        if (_args.Callback != null)
            _args.Callback();
        _inProgress = false;
        pickup = null;
    }
}
