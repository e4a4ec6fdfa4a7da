/*
 * A box-shaped ambient sound area tagged with a state. It computes its bounds from the transform
 * the same way GameZone does and registers with the SoundZoneManager singleton whenever it is
 * enabled.
 */
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class SoundZone : MonoBehaviour
{
	public AmbientSoundState state;
	
	public Vector3			Pivot;
	public Bounds			Bounds;

	[ContextMenu("InitializeBounds")]
	public void InitializeBounds()
	{
		Bounds.center = transform.position + Vector3.Scale(Pivot, transform.lossyScale);
		Bounds.size = transform.lossyScale;
	}

	public bool				Check(Vector3 position)
	{
		return Bounds.Contains(position);
	}

	public void OnEnable()
	{
		// AddZone ignores repeat registrations, so enabling the zone again does not add a second
		// entry.
		SingletonMonoBehaviour<SoundZoneManager>.Instance.AddZone(this);
	}

	public void OnValidate()
	{
		InitializeBounds();
	}
}
