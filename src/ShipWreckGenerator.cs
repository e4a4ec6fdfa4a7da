/*
 * Scatters wreck prefabs at random around this object, saves which ones are still active, and
 * restores them on later runs. Start first resets the island info and marks the site inactive,
 * then loads a saved layout, and spawns a fresh random one only when none exists. Every save event
 * rewrites the layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Boating.GlobalMap;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.Pool;
using UnityEngine;

/// <summary>
/// Per-prefab spawn settings: count is the number of attempts, and chance is the probability that
/// each attempt succeeds.
/// </summary>
[Serializable]
public class WreckData
{
	public GameObject obj;
	public Material mat;

	public Vector3 rotation;

	public Vector3 scale = Vector3.one;
	public float chance;
	public Vector3 additivePosition = Vector3.zero;
	public float count;

	public Vector3 randomRotation = Vector3.up * 360;
}

public class ShipWreckGenerator : MonoBehaviour
{
	public float radius = 3;
	
	public WreckData[] data;
	public InstanceSave saveModule;
	public IslandInfo info;

	public bool IsActive => _isActive;
	private bool _isActive;
	public List<GameObject> spawned;
	public const string WRECK_KEY = "WRECK";

	private void Start()
	{
		Initialize();
		if (!Load())
		{
			SetActive(true);
		}
	}

	private void OnEnable()
	{
		SaveController.OnSave += OnSave;
	}

	private void OnDisable()
	{
		SaveController.OnSave -= OnSave;
	}

	private void OnSave(int id)
	{
		Save();
	}
	
	public void Initialize()
	{
		info.Initialize(new IslandInfo.IslandData[]
		{
			new IslandInfo.IslandData()
			{
				Danger = IslandInfo.Danger.Safe,
				DisplayName = "Ship Wreck",
				PvpEnabled = false
			}
		});
		SetActive(false);
	}

	public void SetActive(bool state)
	{
		info.SetActive(state);
		
		// The info object is updated even when the state is unchanged. Spawning and despawning
		// happen only on a real change, so the SetActive(false) in Initialize does nothing to an
		// empty site.
		if (_isActive == state)
		{
			return;
		}

		if (state)
		{
			Spawn();
		}
		else
		{
			Despawn();
		}

		_isActive = state;
	}

	[ContextMenu("Spawn")]
	public void Spawn()
	{
		foreach (var wreckData in data)
		{
			// count is a float, so a count of 2.5 runs attempts for i = 0, 1 and 2.
			for (int i = 0; i < wreckData.count; i++)
			{
				if (UnityEngine.Random.value < wreckData.chance)
				{
					// Scaling by (1,0,1) flattens the random point in the sphere onto a horizontal
					// disc of the given radius.
					var position = transform.position + Vector3.Scale(UnityEngine.Random.insideUnitSphere * radius, Vector3.one - Vector3.up) + wreckData.additivePosition;
					var obj = Instantiate(wreckData.obj, position, Quaternion.Euler(wreckData.rotation));
					// Adds a random extra rotation of up to randomRotation degrees, converted into
					// the object's local space.
					obj.transform.rotation *= Quaternion.Euler(obj.transform.InverseTransformVector(wreckData.randomRotation * UnityEngine.Random.value));
					if (wreckData.mat != null)
					{
						var materials = obj.GetComponent<Renderer>().sharedMaterials;
						for (int i1 = 0; i1 < materials.Length; i1++)
						{
							materials[i1] = wreckData.mat;
						}
						obj.GetComponent<Renderer>().sharedMaterials = materials;
					}

					var box = obj.GetComponent<BoxCollider>();
					var cols = Physics.OverlapBox(obj.transform.position, box.size / 2, obj.transform.rotation).Where(x => x != box).ToArray();

					// Tries up to ten new positions while the wreck's box overlaps any collider
					// other than its own. After ten tries it keeps the last position, even if that
					// one still overlaps.
					for (int j = 0; cols.Length > 0 && j < 10; j++)
					{
						position = transform.position + Vector3.Scale(UnityEngine.Random.insideUnitSphere * radius, Vector3.one - Vector3.up);
						obj.transform.position = position + wreckData.additivePosition;
						cols = Physics.OverlapBox(obj.transform.position, box.size / 2, obj.transform.rotation, -1, QueryTriggerInteraction.Collide).Where(x => x != box).ToArray();
					}
					
					obj.transform.parent = transform;

					spawned.Add(obj);
				}
			}
		}
	}

	public void Spawn(SerialArray arr)
	{
		var arrSerialObject = arr.SerialObjects;
		foreach (SerialObject wreckData in arrSerialObject)
		{
			// Saved entries are matched to prefabs by name, and names with no matching prefab are
			// skipped.
			var data = this.data.FirstOrDefault(x => x.obj.name == wreckData.ObjectName);
			if (data == null)
			{
				continue;
			}
			var obj = SmartPool.Instance.Spawn(data.obj, wreckData.Position, wreckData.Rotation);
			if (data.mat != null)
			{
				var materials = obj.GetComponent<Renderer>().sharedMaterials;
				for (int i1 = 0; i1 < materials.Length; i1++)
				{
					materials[i1] = data.mat;
				}
				obj.GetComponent<Renderer>().sharedMaterials = materials;
			}
			obj.transform.parent = transform;

			spawned.Add(obj);
		}
	}

	public void Despawn()
	{
		foreach (var spawnedObj in spawned)
		{
			if(spawnedObj)
				SmartPool.Instance.Despawn(spawnedObj);
		}
		spawned.Clear();
	}

	[ContextMenu("DestroyAll")]
	public void DestroyAll()
	{
		foreach (var spawnedObj in spawned)
		{
			if(spawnedObj)
				DestroyImmediate(spawnedObj);
		}
		spawned.Clear();
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.black;
		Gizmos.DrawWireSphere(transform.position, radius);
	}

	public void Save()
	{
		// Only active objects are saved. Each name is cut at the first parenthesis, so a clone
		// named 'Wreck(Clone)' is stored as 'Wreck' and matches the prefab name on load.
		var str = JsonUtility.ToJson(new SerialArray(spawned.Where(x => x.activeSelf).Select(x => new SerialObject(x, x.name.Split('(')[0])).ToArray()));
		
		SaveController.WriteKey(saveModule.HandlerId + WRECK_KEY, str, SaveController.GlobalSaveId);
	}

	public bool Load()
	{
		if (SaveController.HasKey(saveModule.HandlerId + WRECK_KEY, SaveController.GlobalSaveId))
		{
			string json = SaveController.GetKey<string>(saveModule.HandlerId + WRECK_KEY, SaveController.GlobalSaveId);
			var serialArray = JsonUtility.FromJson<SerialArray>(json);
			Spawn(serialArray);
			// The flag is set directly rather than through SetActive, which would spawn a second,
			// random set.
			_isActive = true;
			info.SetActive(_isActive);
			return true;
		}
		return false;
	}
	
	public void Delete()
	{
		SaveController.DeleteKey(saveModule.HandlerId + WRECK_KEY, SaveController.GlobalSaveId);
	}
}
