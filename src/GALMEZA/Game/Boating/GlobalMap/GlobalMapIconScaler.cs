/*
 * Rescales the attached map icon whenever the global map height changes: the height percentage is
 * written into Scale, and the transform gets a uniform scale of Scale's current value.
 */
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.Boating.GlobalMap
{    
    public class GlobalMapIconScaler : MonoBehaviour 
    {
        public bool FollowPlayer;
        public RangedFloatValue Scale = new RangedFloatValue(10f, 100f, 100f);

        public void OnEnable()
        {
            // Subscribing in OnEnable and unsubscribing in OnDisable keeps disabled icons from
            // reacting to the static event.
            GlobalMapLook.OnHeightChange += OnChange;
        }
        public void OnDisable()
        {
            GlobalMapLook.OnHeightChange -= OnChange;
        }

        public void OnChange(float value)
        {
            Scale.Percents = value;
            transform.localScale = Vector3.one*Scale.CurrentValue;
        }
        
        
	}
}
