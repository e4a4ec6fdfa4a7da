/*
 * Drives the ambient and additive sound state machines from the player's position. On each
 * PlayerStats update it rechecks the additive machine, asks SoundZoneManager for the zone around
 * the player's target root, and switches both machines to that zone's state. Editing _nextState in
 * the inspector applies it through OnValidate.
 */
using UnityEngine;
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;


public class GameSoundManager : MonoBehaviour
{
	[Header("Ambient")]
    public SoundStateMachine AmbientStateMachine;
    [Header("Additive")]
    public SoundStateMachine AdditiveStateMachine;

    [SerializeField] private AmbientSoundState _nextState;

    public void OnEnable()
    {
	    PlayerStats.OnPlayerUpdate += PlayerUpdate;
    }

    public void OnDisable()
    {
	    PlayerStats.OnPlayerUpdate -= PlayerUpdate;
    }
    public void Start()
    {
	    Initialize();
    }
    
    private void OnValidate()
    {
	    SetState(_nextState);
    }

    public void Initialize()
    {
	    AmbientStateMachine.InitializeStateMachine(); 
	    AdditiveStateMachine.InitializeStateMachine();
    }

    public void SetState (AmbientSoundState nextState)
    {
	    // OnValidate can run while fields are still unassigned, so each machine is checked before
	    // use.
	    if(AmbientStateMachine != null)
		AmbientStateMachine.SetState(nextState);
		
	    if(AdditiveStateMachine != null)
		AdditiveStateMachine.SetState(nextState);
    }

    
    public void PlayerUpdate()
    {
	    AdditiveStateMachine.CheckState();

	    var zone = SingletonMonoBehaviour<SoundZoneManager>.Instance.GetZone(
		    PersonInput.Instance._controller._targetManager._targetRoot.position);

	    // Outside any zone, the current state is kept.
	    if (zone == null) return;

	    SetState(zone.state);
    }

}
