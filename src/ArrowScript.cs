/*
 * Moves an arrow either along an arc that homes on a target object, or along a ballistic path that
 * ends on a raycast hit or a timeout. LaunchTo starts Design, which picks FollowTarget when given
 * a target and Throw otherwise. Design shows the trail while that inner routine runs, then hides
 * it and hands the arrow back to SmartPool. StartThrow runs Throw alone, with a layer mask and no
 * despawn. launchForce and _Mass set the speed and the gravity scale, and the callback gets the
 * transform that was reached or hit, or null on timeout.
 */
using System.Collections;
using UnityEngine;
using GALMEZA.Portable.Pool;
using GALMEZA.Game.Environment;
using GALMEZA.Portable.Singletons;

public class ArrowScript : MonoBehaviour
{
	[SerializeField]
	private TrailRenderer
		trailRenderer;

	[SerializeField]
	private LineRenderer _lineRenderer;

	public float launchForce = 10;

	public Vector3 UpwardAxis = Vector3.zero;

	[SerializeField]
	[Range(0, 10)]
	private float ArrowTraectoryDevider = 10;
	/// <summary>
	/// FollowTarget's points: the launch point, the straight-line point moving toward the target,
	/// and the lifted point the arrow is actually placed at.
	/// </summary>
	Vector3 startPos;
	Vector3 virtPos;
	Vector3 actPos;

	float startDistance;

	float curDistance;
	IEnumerator _followTarget;
	public IEnumerator _throw;

	public float _Mass = 0.15f;

	/// <summary>
	/// Editor hook, also run from the Init context menu, that fills empty renderer fields from
	/// children.
	/// </summary>
	[ContextMenu("Init")]
	void Reset()
	{
		if (!trailRenderer)
		{
			trailRenderer = GetComponentInChildren<TrailRenderer>();
		}

		if (!_lineRenderer)
		{
			_lineRenderer = GetComponentInChildren<LineRenderer>();
		}
	}

    public void LaunchTo(EnvironmentObject eo = null, Vector3 offset = default(Vector3), System.Action<Transform> callback = null)
    {
        _followTarget = Design(eo, offset, callback);
        StartCoroutine(_followTarget);
    }

	IEnumerator Design(EnvironmentObject eo = null, Vector3 offset = default(Vector3), System.Action<Transform> callback = null)
	{
		// Without a target, throws along UpwardAxis turned by the arrow's current rotation, with a
		// 5-second timeout.
		_followTarget = eo ? FollowTarget(eo, offset, callback) : Throw(transform.rotation * UpwardAxis, timeOut: 5, callback: callback);

		TrailSetActive(true);
		// Yielding the inner routine makes Design wait until it finishes before the trail is
		// hidden and the arrow despawned.
		yield return _followTarget;
		TrailSetActive(false);
		SmartPool.Instance.Despawn(gameObject, 3);
        StopCoroutine(_followTarget);
	    _followTarget = null;
	}

	IEnumerator FollowTarget(EnvironmentObject eo, Vector3 offset, System.Action<Transform> callback)
	{
		var targetTrans = eo.transform;
		var targetPosition = targetTrans.TransformPoint(offset);
		startPos = transform.position;
		virtPos = startPos;
		curDistance = float.PositiveInfinity;
		// Ends once the straight-line point is within 1 unit of the target.
		while (curDistance > 1)
		{
			targetPosition = targetTrans.TransformPoint(offset);
			// Recomputed each frame from the fixed launch point, so a moving target rescales the
			// arc.
			startDistance = Vector3.Distance(startPos, targetPosition);
			// The straight-line point advances launchForce / 2 units per second, e.g. 5 for the
			// default 10.
			virtPos = Vector3.MoveTowards(virtPos, targetPosition, Time.deltaTime * launchForce / 2);
			curDistance = Vector3.Distance(virtPos, targetPosition);
			// Lift is peak * sin(pi * progress): with startDistance 20 and divider 10 the peak is
			// 2, reached when curDistance is 10 (progress 0.5), and the lift falls back to 0 at
			// the target.
			actPos = virtPos + Vector3.up * (startDistance / ArrowTraectoryDevider) * Mathf.Sin(Mathf.PI * ((1f - curDistance / startDistance)));
			// Faces this frame's step, then turns so that UpwardAxis, not forward, points along
			// it.
			transform.rotation = Quaternion.LookRotation(actPos - transform.position) * Quaternion.FromToRotation(Vector3.forward, UpwardAxis);
			Debug.DrawLine(transform.position, actPos, Color.red);
			transform.position = actPos;
			yield return null;
		}
		if (callback != null)
		{
			callback(targetTrans);
		}
		// Parenting leaves the arrow stuck in the target and moving with it.
		transform.parent = targetTrans;
	}

    /// <summary>
    /// gravity is stored as _Mass, the scale Throw applies to Physics.gravity.
    /// </summary>
    public void Initialize(float speed, float gravity = 0.15f)
    {
        launchForce = speed;
        _Mass = gravity;
    }

    public void StartThrow(Vector3 direction, int layer, System.Action<Transform> callback)
    {
        // Only one throw runs at a time; a running one is stopped before the new one starts.
        if (_throw != null)
        {
            StopCoroutine(_throw);
            _throw = null;
        }
        _throw = Throw(direction, callback: callback, layer: layer, triggerInteraction: QueryTriggerInteraction.Collide);
        StartCoroutine(_throw);
    }

	public void TrailSetActive(bool state)
	{
		if (trailRenderer)
		{
			trailRenderer.enabled = state;
		}
	}

	/// <summary>
	/// No arguments or an empty array hides the line; otherwise the line takes exactly the given
	/// points.
	/// </summary>
	public void LineSetActive(params Vector3[] position)
	{
		if (_lineRenderer)
		{
			if (position == null || position.Length == 0)
			{
				_lineRenderer.enabled = false;
			}
			else
			{
				_lineRenderer.enabled = true;
                _lineRenderer.positionCount = position.Length;
                _lineRenderer.SetPositions(position);
            }
		}
	}

	IEnumerator Throw(Vector3 direction, float timeOut = 5, int layer = -1, System.Action<Transform> callback = null, QueryTriggerInteraction triggerInteraction = QueryTriggerInteraction.Ignore)
	{
		var move = direction * launchForce;
		float _startTime = Time.time;

		Debug.DrawRay(transform.position, move * move.magnitude, Color.red, 1);

		RaycastHit _hit;
		// Each frame casts ahead by the distance this frame's step covers, so the arrow stops at a
		// collider instead of passing it; layer -1 tests all layers.
		while (!Physics.Raycast(transform.position, move, out _hit, move.magnitude * Time.deltaTime, layer, triggerInteraction))
		{
			yield return null;
			Debug.DrawRay(transform.position, move * move.magnitude * Time.deltaTime, Color.red);
			// With the default Physics.gravity of (0, -9.81, 0) and _Mass 0.15, the velocity loses
			// about 1.47 units per second of upward speed each second.
			move += Physics.gravity * _Mass * Time.deltaTime;
			transform.position += move * Time.deltaTime;

			// Skipping a zero result keeps transform.forward from being set to a zero vector.
			var f = Quaternion.LookRotation(-move) * UpwardAxis;
			if (f != Vector3.zero)
			{
				transform.forward = f;
			}

			// On timeout the callback gets null instead of a hit transform.
			if (Time.time - _startTime > timeOut)
			{
				Debug.Log("Throw End By Time Out");
				if(callback != null)
				{
					callback(null);
				}
				TrailSetActive(false);
				yield break;
			}
		}
		if (callback != null)
		{
			callback(_hit.transform);
		}
	}
}
