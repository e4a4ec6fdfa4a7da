/*
 * Advances a day-cycle value and turns its progress into the scene's ambient light through a
 * gradient. It feeds the same progress to the weather components and the sky's hour, and saves or
 * restores it through SaveController. Update reapplies the color every frame but does the heavier
 * work only once per update interval. OnValidate repeats that work in the editor without advancing
 * time.
 */
using System;
using UnityEngine;
using GALMEZA;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Reusable;
using GALMEZA.Portable.Singletons;

[Serializable]
public class DaySettings {
	public string name;
	public Vector3 sunRotation;
}

//Day cycle manager
public class DayCycleManager : SingletonMonoBehaviour<DayCycleManager> {


	[SerializeField]
	private Gradient 	_ambientGradient;
	private float 		_timer;
	[SerializeField]
	private float		_dayProgress = 0;

	[Header("Ambient")]
	public float AmbientPower = 1;
	public Color AmbientColor = Color.white;

	[SerializeField]
	private float 	_updateInterval 	= 1f;			//интервал, что мы ждем перед сменой параметров 

	[Tooltip("Day Length In Seconds")]
	public RangedFloatValue DayCycle = new RangedFloatValue(0, 2700, 1000);
    public string TimeKey = "DayCycle";
    
	public AbstractWeatherComponent[] Components;		
	

	// Use this for initialization
	void Start (){
		SetColor();	//установка цвета эмбиента
		_timer = 0;	//установка таймера
	}

	// Update is called once per frame
	void Update () {
		CheckFire();
		SetColor();
			
		// Until _updateInterval seconds have passed since the last tick, only the color from the
		// previous tick is reapplied.
		if (_timer + _updateInterval > Time.time)
			return;
		
		UpdateComponents();
		UpdateShaderProperties();
		
		_dayProgress = DayCycle.Percents;

		AmbientColor = _ambientGradient.Evaluate(_dayProgress) * AmbientPower;
		
		_timer = Time.time;
		
		
		if (Application.isPlaying)
		{
			// Each tick moves the cycle forward by the interval plus the last frame's delta,
			// because the frames in between did not advance it.
			DayCycle.AddUnclamped(Time.deltaTime + _updateInterval);
			// Progress maps linearly to the sky's hour: 0.5 gives hour 12 and 0.25 gives hour 6.
			if (TOD_Sky.Instance)
				TOD_Sky.Instance.Cycle.Hour = 24.0f * DayCycle.Percents;
		}
		
	}
	
	void OnValidate () {
		
		_dayProgress = DayCycle.Percents;
		
		AmbientColor = _ambientGradient.Evaluate(_dayProgress) * AmbientPower;
		UpdateComponents();
		UpdateShaderProperties();
		
		
		SetColor();
		
		
		
	}
	
	
	public void UpdateComponents() {

		if (Components == null)
			return;
		
		for (int i=0; i<Components.Length; i++) {
			Components[i].UpdateComponent(DayCycle.Percents);
		}	
	}
	
	
	public void UpdateShaderProperties(){

		if (Components == null)
			return;
		
		for (int i=0; i<Components.Length; i++) {
			Components[i].UpdateShaderProperties();
		}
	}

    public void CheckFire(){
    }

    public void SetColor() {
        RenderSettings.ambientLight = AmbientColor;
    }
	public void OnDrawGizmos(){
		// Draws five parallel forward rays of length 3, from the center and from offsets up, down,
		// left and right.
		Gizmos.DrawRay(transform.position, transform.forward * 3);
		Gizmos.DrawRay(transform.position + transform.up, transform.forward * 3);
		Gizmos.DrawRay(transform.position - transform.up, transform.forward * 3);
		Gizmos.DrawRay(transform.position - transform.right, transform.forward * 3);
		Gizmos.DrawRay(transform.position + transform.right, transform.forward * 3);
	}
    private void OnEnable()
    {
        SaveController.OnLoad += OnLoad;
        SaveController.OnSave += OnSave;
        // Subscribes first, then restores at once from the global save slot so the cycle starts at
        // the saved progress.
        OnLoad(SaveController.GlobalSaveId);
    }
    
    private void OnDisable()
    {
        SaveController.OnLoad -= OnLoad;
        SaveController.OnSave -= OnSave;
    }
	
    private void OnSave(int id)
    {
        SaveController.WriteKey(TimeKey, DayCycle.Percents, id);
    }

	private void OnLoad(int id)
    {
        if(!SaveController.HasKey(TimeKey, id))
        {
            return;
        }
        float result = SaveController.GetKey<float>(TimeKey, id);
        // A stored 0 is treated like no value, so the current progress stays.
        if (result != 0)
        {
            DayCycle.Percents = result;
        }
    }   
}
