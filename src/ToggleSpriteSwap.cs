/*
 * Shows the on or off sprite on a target Image to match the given toggle's isOn.
 */
using UnityEngine;
using UnityEngine.UI;


public class ToggleSpriteSwap : MonoBehaviour
{
    [SerializeField] private Image tergetGraphic;
    
    [SerializeField] private Sprite on;
    
    [SerializeField] private Sprite off;
    
    public void SetSprite(Toggle toggle) => tergetGraphic.sprite = toggle.isOn ? on : off;
}
