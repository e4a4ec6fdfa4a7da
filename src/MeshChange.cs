/*
 * Shows one of several pre-cut versions of an object by enabling exactly one renderer from a list
 * and disabling the rest, and records where the cut sits relative to the object. UpdateMesh picks
 * the stage from a remaining fraction, and Next steps through the stages by hand.
 * ExecuteInEditMode and the context menus let both run in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MeshChange : MonoBehaviour
{
    [SerializeField] Renderer[] renderers;
    [SerializeField] Vector3 deltaCut = Vector3.zero;
    [SerializeField] GameObject cut_obj;
    int _currentCut = 0;

    public void UpdateMesh(float percents)
    {
        // With four renderers, 1 gives (0*4-1) = -1, clamped to 0; 0.5 gives 1; 0 gives 3. A full
        // fraction thus shows the first renderer and an empty one the last. The cast truncates
        // toward zero, so 0.8 gives -0.2 and then 0.
        int indexRender = (int) ((1f - percents) * renderers.Length - 1f);
        Debug.Log(percents + "renderers.Length " + renderers.Length + "    cureent Mesh " + indexRender);
        indexRender = Mathf.Clamp(indexRender, 0, renderers.Length - 1);
        foreach (Renderer _t in renderers)
        {
            if (_t == null)
                continue;

            _t.enabled = renderers[indexRender] == _t;
        }
    }

    [ContextMenu("Next")]
    public void Next()
    {
        // _currentCut only moves forward and stays on the last stage once it gets there. UpdateMesh never
        // changes it, so GetCurrentCut reports only the stage reached through Next.
        _currentCut++;
        _currentCut = Mathf.Clamp(_currentCut, 0, renderers.Length - 1);
        foreach (Renderer _t in renderers)
        {
            if (_t == null)
                continue;
            _t.enabled = renderers[_currentCut] == _t;
        }
    }

    public int GetRenderersLength()
    {
        return renderers.Length;
    }

    public int GetCurrentCut()
    {
        return _currentCut;
    }

    public Vector3 GetCutPosition()
    {
        return deltaCut + transform.position;
    }

    [ContextMenu("Cut")]
    public void SetDeltaCut()
    {
        // The offset is stored in world space, so GetCutPosition adds it to the current position
        // without applying rotation or scale.
        deltaCut = cut_obj.transform.position - transform.position;
    }
}
