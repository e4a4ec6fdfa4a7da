/*
 * Defines an axis-aligned box from the transform, centered at the position plus Pivot scaled by
 * lossyScale and sized by lossyScale. The box tests whether points are inside it and picks random
 * points within it.
 */
using GALMEZA.Patterns;
using UnityEngine;

public class GameZone : MonoBehaviour
{
	public Vector3	Pivot;
	public Bounds	Bounds;

	[ContextMenu("InitializeBounds")]
	public void		InitializeBounds()
	{
		// For example, position (10,0,0), Pivot (0.5,0,0) and scale (4,2,2) give a center of
		// (12,0,0) and a size of (4,2,2).
		Bounds.center = transform.position + Vector3.Scale(Pivot, transform.lossyScale);
		Bounds.size = transform.lossyScale;
	}

	public bool		Check(Vector3 position)
	{
		return Bounds.Contains(position);
	}

	public void OnValidate()
	{
		InitializeBounds();
	}

	public Vector3	GetRandomPosition()
	{
		return Base.Random(Bounds.min, Bounds.max);
	}
}
