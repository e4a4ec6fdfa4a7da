/*
 * Defines the argument types for the icon-move effect and the component that starts it. One Init
 * spawns a pooled icon under the canvas, gives it the args, destination and curve, and despawns it
 * when IconDynamic raises Arrived. The other Init reuses or adds a ButtonDynamic on a given object
 * and animates it over three seconds with start and finish scales from the caller.
 */
using UnityEngine;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.Pool;
using UnityEngine.Events;

public class Effect2DMoveIconArgs : IEffect2DArgs
{
    public string Name => "Move OutlineEffector";
    public Vector2 ViewportPosition;
    public Sprite Icon;
}


public class Effect2DMove
{
    public Vector2 ViewportPosition;
    public GameObject Icon;
}

public class Effect2DMoveIcon : MonoBehaviour
{
    [SerializeField] private RectTransform destination;
    [SerializeField] private Canvas canvas;
    /// <summary>
    /// Both curves are linear from (0,0) to (1,1), so progress maps straight to position and scale.
    /// </summary>
    private AnimationCurve speed = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    private AnimationCurve speedButton = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    [SerializeField] private float Duration = 1;
    [SerializeField] private float ScaleFinish = .4f;

    public void Init(IEffect2DArgs args, GameObject prefab)
    {
        var go = SmartPool.Instance.Spawn(prefab, canvas.GetComponent<RectTransform>(), Vector3.one);
        IconDynamic idc = go.GetComponent<IconDynamic>();
        idc.Arrived += OnIconArrived;
        // The cast throws if args is not an Effect2DMoveIconArgs.
        idc.Init((Effect2DMoveIconArgs) args, destination, speed, canvas, Duration, ScaleFinish);
    }

    private void OnIconArrived(GameObject go)
    {
        SmartPool.Instance.Despawn(go);
    }

    public void Init(GameObject go, Vector2 ViewportPosition, RectTransform destination, float scaleStart,
        float scaleFinish)
    {
        ButtonDynamic idc = go.GetComponent<ButtonDynamic>();
        if (idc == null)
            idc = go.AddComponent<ButtonDynamic>();

        // Duration is fixed at 3 here; the serialized Duration field only applies to the pooled
        // icon path.
        idc.Init(go, ViewportPosition, destination, speedButton, canvas, 3, scaleStart, scaleFinish);
    }
}
