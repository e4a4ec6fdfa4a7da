/*
 * Editor helper that turns every child MeshRenderer into its own LODGroup level, each culled at
 * the same screen height.
 */
using UnityEngine;

public class LODSetup : MonoBehaviour
{
    [SerializeField]
    private LODGroup _lodGroup;

    public float CULL_PERCENTS = 0.05f;

    private void Reset() => _lodGroup = GetComponent<LODGroup>();


    [ContextMenu("SetUp")]
    private void SetUp()
    {
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
        LOD[] lods = new LOD[renderers.Length];
        for (int i = 0; i < lods.Length; i++)
        {
            lods[i] = new LOD();
            // CULL_PERCENTS is split evenly: 0.05 over 5 renderers gives 0.01 for every level.
            lods[i].screenRelativeTransitionHeight = (CULL_PERCENTS) / renderers.Length;
            lods[i].renderers = new Renderer[] { renderers[i] };
        }
        _lodGroup.SetLODs(lods);
        _lodGroup.RecalculateBounds();
    }
}
