/*
 * Moves the camera smoothly toward a focus point, taken each frame from the target (optionally
 * clamped, plus Offset) or set by SetFocus, standing back along its forward direction by the
 * current height value.
 */
using GALMEZA.Reusable;
using UnityEngine;

public class CameraTarget : MonoBehaviour
{
    private Transform _transform;

    [SerializeField]
    private Transform _target;
    [Header("Clamp")]
    public bool Clamp;
    public Vector3 Offset = Vector3.zero;
    public RangedFloatValue Hieght = new RangedFloatValue(0,1, 100);
    public float LerpSpeed = 10;
    public Vector3 ClampRoot = new Vector3(100,0,100);
    public Vector3 ClampSize = new Vector3(2800,10000,1800);
    private Vector3 NeedPosition= new Vector3(1150, 1400, 700);
    private void Awake()
    {
        _transform = transform;
    }
    /// <summary>
    /// Only x and z change, keeping the previous height; clearing the target stops Update from
    /// overwriting this point.
    /// </summary>
    public void SetFocus(Vector3 target)
    {
        NeedPosition.x = target.x;
        NeedPosition.z = target.z;
        _target = null;
    }

    public void Update()
    {
        if (_target)
        {
            NeedPosition = Clamp ? GALMEZA.Patterns.Base.Clamp(_target.position, ClampRoot, ClampSize) : _target.position;

            NeedPosition += Offset;
        }

        var position = Vector3.Scale(NeedPosition, Vector3.one) - _transform.forward * Hieght.CurrentValue;

        _transform.position = Vector3.Lerp(_transform.transform.position, position, Time.deltaTime * LerpSpeed);
    }
}
