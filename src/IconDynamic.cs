/*
 * Two components that move a RectTransform from a viewport point toward a destination's anchored
 * position while scaling it. Each frame they sample an AnimationCurve at elapsed/duration.
 * ButtonDynamic uses unscaled time, raises Arrived and then removes itself from the object.
 * IconDynamic uses scaled time, starts at scale 1, and after raising Arrived stops updating, which
 * leaves the pooled object intact for reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.Pool;
using UnityEngine.Events;
using System;

internal class ButtonDynamic : MonoBehaviour
{
    private float _duration;
    private Vector2 _start;
    private Vector2 _finish;
    private AnimationCurve _speed;
    private float _scaleStart = 1;
    private float _scaleFinish;
    private float _time;

    public Action<GameObject> Arrived;

    public void Init(GameObject go, Vector2 viewportPosition, RectTransform destination, AnimationCurve speed,
        Canvas canv, float duration, float scaleStart, float scaleFinish)
    {
        _scaleStart = scaleStart;

        var canvRect = canv.GetComponent<RectTransform>();
        // Viewport coordinates times canvas size give a position in canvas units; for example,
        // (0.25, 0.5) on a 1080x1920 canvas gives (270, 960).
        _start = new Vector2(viewportPosition.x * canvRect.sizeDelta.x, viewportPosition.y * canvRect.sizeDelta.y);
        _finish = destination.anchoredPosition;
        _scaleFinish = scaleFinish;
        _duration = duration;
        _speed = speed;
        _time = 0;
        ((RectTransform) transform).anchoredPosition = _start;
    }

    private void Update()
    {
        // The end check runs before the frame's movement, so the last drawn frame can fall just
        // short of the curve's end; with duration 3 at 60 fps the last sample is about t = 0.994.
        if (_time >= _duration)
        {
            if (Arrived != null)
                Arrived(this.gameObject);
            // Destroy(this) removes only this component, not the GameObject; a later
            // Effect2DMoveIcon.Init adds a new one.
            Destroy(this);
            return;
        }

        var rect = transform as RectTransform;
        var speed = _speed.Evaluate(_time / _duration);
        // LerpUnclamped lets a curve that overshoots 1 push the scale past scaleFinish.
        var scale = Mathf.LerpUnclamped(_scaleStart, _scaleFinish, speed);
        rect.anchoredPosition = Vector2.Lerp(_start, _finish, speed);
        rect.localScale = Vector3.one * scale;

        // Unscaled time keeps the motion running while the game is paused with timeScale 0.
        _time += Time.unscaledDeltaTime;
    }

    private void OnDestroy()
    {
        Arrived = null;
    }
}


internal class IconDynamic : MonoBehaviour
{
    [SerializeField] private Image _img;
    private float _duration;
    private Vector2 _start;
    private Vector2 _finish;
    private AnimationCurve _speed;
    private float _scaleFinish;
    private float _time;
    private bool _enable;

    public Action<GameObject> Arrived;

    public void Init(Effect2DMoveIconArgs args, RectTransform dest, AnimationCurve speed, Canvas canv, float duration,
        float scaleFinish)
    {
        _img.sprite = args.Icon;
        var canvRect = canv.GetComponent<RectTransform>();
        _start = new Vector2(args.ViewportPosition.x * canvRect.sizeDelta.x,
            args.ViewportPosition.y * canvRect.sizeDelta.y);
        _finish = dest.anchoredPosition;
        _scaleFinish = scaleFinish;
        _duration = duration;
        _speed = speed;
        _time = 0;
        _enable = true;
        ((RectTransform) transform).anchoredPosition = _start;
    }

    private void Update()
    {
        // _enable stays false until Init, so a spawned icon does not move before it is set up.
        if (!_enable)
            return;
        if (_time >= _duration)
        {
            if (Arrived != null)
                Arrived(this.gameObject);
            _enable = false;
            return;
        }

        var rect = transform as RectTransform;
        var speed = _speed.Evaluate(_time / _duration);
        var scale = Mathf.LerpUnclamped(1, _scaleFinish, speed);
        rect.anchoredPosition = Vector2.Lerp(_start, _finish, speed);
        rect.localScale = Vector3.one * scale;

        // Scaled time is used here, so this icon freezes when timeScale is 0.
        _time += Time.deltaTime;
    }

    private void OnDestroy()
    {
        Arrived = null;
    }
}
