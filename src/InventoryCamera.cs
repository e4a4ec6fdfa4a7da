/*
 * Keeps the camera enabled only while the equip panel is open: it is switched off whenever this
 * component is enabled, then follows EquipSystemUIController.OnEquipPanelSetActive.
 */
using GALMEZA.Game.Person.Equip.UI;
using GALMEZA.Patterns;
using UnityEngine;

public class InventoryCamera : Singleton<InventoryCamera>
{
    public Camera _camera;

    private void OnEnable()
    {
        ListenSetActive(false);
        EquipSystemUIController.OnEquipPanelSetActive += ListenSetActive;
    }

    private void OnDisable()
    {
        EquipSystemUIController.OnEquipPanelSetActive -= ListenSetActive;
    }

    public void ListenSetActive(bool state)
    {
        if (_camera)
            _camera.enabled = state;
    }

}
