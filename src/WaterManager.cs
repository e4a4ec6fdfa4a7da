/*
 * Keeps a square grid of pooled water and ground tiles around FollowTransform. Init sizes the grid
 * to raduis / scale cells per side. Each Update recomputes every cell's snapped position and moves
 * that cell's tiles only when the position changed, spawning them from SmartPool the first time.
 */
using System.Collections.Generic;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class WaterManager : MonoBehaviour
{
    public Transform FollowTransform;
    public GameObject WaterPrefab;
    public GameObject GroundPrefab;
    public Vector3 spawnOffset;
    public Vector3 spawnGroundOffset;
    public List<GameObject> spawned;
    public PairVector3GameObject[][] positionToSpawn;
    public Vector3 PositionToSpawn;
    public int raduis = 200;
    public int scale = 100;
    public float delay = float.MinValue;
    List<GameObject> despawn = new List<GameObject>();

    void Start()
    {
		Init();
    }

    [ContextMenu("Init")]
	private void Init()
	{
		// Integer division: the defaults 200 / 100 give a 2 x 2 grid, and 250 / 100 would too.
		positionToSpawn = new PairVector3GameObject[raduis / scale][];
		for (int i = 0; i < positionToSpawn.Length; i++)
		{
			positionToSpawn[i] = new PairVector3GameObject[raduis / scale];
		}
	}

	void Update()
    {
        if (!FollowTransform)
        {
            return;
        }

        // While delay lies within 0.3 s of now, each frame moves delay to now and skips the
        // update; from its float.MinValue start this check passes.
        if (Time.time < delay + 0.3f)
        {
            delay = Time.time;
            return;
        }

        if (positionToSpawn != null)
        {
            for (int i = 0; i < positionToSpawn.Length; i++)
            {
                for (int j = 0; j < positionToSpawn[i].Length; j++)
                {
                    // Keeps only x and z of the rounded follow position, offsets cell (i, j) by
                    // scale * i and scale * j, then shifts back by raduis / 2; e.g. a rounded
                    // (300, y, 500) with defaults puts cell (1, 0) at (300, 0, 400).
                    var pos = Vector3.Scale(FollowTransform.position.Round(scale), Vector3.forward + Vector3.right) + new Vector3(scale * i, 0, scale * j) - new Vector3(raduis / 2, 0, raduis / 2);
                    // Tiles move only when their cell's position changes, not every frame.
                    if (positionToSpawn[i][j].vector != pos)
                    {
                        positionToSpawn[i][j].vector = pos;
                        if (positionToSpawn[i][j].go == null)
                        {
                            positionToSpawn[i][j].go = SmartPool.Instance.Spawn(WaterPrefab);
                            positionToSpawn[i][j].go.transform.SetParent(transform);
                        }
                        if (positionToSpawn[i][j].ground == null)
                        {
                            positionToSpawn[i][j].ground = SmartPool.Instance.Spawn(GroundPrefab);
                            positionToSpawn[i][j].ground.transform.SetParent(transform);
                        }
                        positionToSpawn[i][j].ground.transform.position = pos + spawnGroundOffset;
                        positionToSpawn[i][j].go.transform.position = pos;
                    }
                }
            }
        }
    }
}
