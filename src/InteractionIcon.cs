/*
 * Puts an icon material on the attached Renderer and feeds a fill amount into that material's
 * _Value property. The Renderer is looked up on first use and cached.
 */
using UnityEngine;

public class InteractionIcon : MonoBehaviour
{
    Renderer _renderer;
    public Renderer Renderer
    {
        get
        {
            if (_renderer == null)
                _renderer = GetComponent<Renderer>();
            return _renderer;
        }
    }

    public void Init(Material icon)
    {
        Renderer.material = icon;
    }
    public void SetFill(float fill)
    {
        Renderer.material.SetFloat("_Value", fill);
    }
}
