/*
 * Admin panel for GPUSpawner: it fills a dropdown with prefab names, forwards slider and dropdown
 * values to the spawner, and triggers Respawn.
 */
using System.Collections.Generic;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Patterns;
public class GPUSpawnerUIContoller : UIController
{
    public Text _spawndedCount;
    public Dropdown _dropDown;

    public void SetCount(Slider slider)
    {
        _spawndedCount.text = slider.value.ToString();
        // The cast truncates the slider value, so 4.7 becomes 4.
        Singleton<GPUSpawner>.Instance.Count = (int)slider.value;
    }


    public void InitializeDropDown(GameObject[] gos)
    {
        // The constructor argument only reserves capacity; the list starts empty and is filled
        // below.
        _dropDown.options = new List<Dropdown.OptionData>(gos.Length);
        for (var index = 0; index < gos.Length; index++)
        {
            _dropDown.options.Add(new Dropdown.OptionData(gos[index].name));
        }
    }

    public void SetPrimitive(Dropdown dd)
    {
        // The selected option's label is used as the prefab name, which matches because the
        // options were built from prefab names.
        Singleton<GPUSpawner>.Instance.PrefabName = dd.options[dd.value].text;
    }

    public void ApplyButton()
    {
        Singleton<GPUSpawner>.Instance.Respawn();
    }
}
