/*
 * Drives an animal's health and hunger bars by setting image fill amounts, which SmartAITame feeds
 * with its Percents values; Init also assigns the canvas camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmartAITameUIController : MonoBehaviour
{
    [SerializeField] private Canvas _canvas;
    [SerializeField] private Image _healthImage;
    [SerializeField] private Image _hungerImage;

    public void Init(Camera camera, float Health,float Hunger)
    {
        _canvas.worldCamera = camera;
        _hungerImage.fillAmount = Hunger;
        _healthImage.fillAmount = Health;
    }

    public void SetHunger(float Hunger)
    {
        _hungerImage.fillAmount = Hunger;
    }
    public void SetHealth(float Health)
    {
        _healthImage.fillAmount = Health;
    }

}
