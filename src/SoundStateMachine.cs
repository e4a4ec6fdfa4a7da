/*
 * Runs ambient sound states over two alternating AudioSources. InitializeStateMachine registers
 * one GameSoundState per configured pair. SetState swaps ActiveAudioSource and LastAudioSource,
 * hands the active source to the new state and then changes state, so the outgoing state keeps a
 * different source. CheckState replays the current state once its sound has stopped and a randomly
 * chosen delay has passed.
 */
using GALMEZA.Reusable;
using UnityEngine;

public class SoundStateMachine : MonoBehaviour
{
	[SerializeField]
	private PairStateSound[]				possibleStates;

	private FiniteStateMachine<SoundStateMachine, AmbientSoundState> finiteStateMachine;

	public RangedFloatValue	delay			= new RangedFloatValue(2.0f, 5.0f, 2.0f);
	/// <summary>
	/// Time.time when the current state last replayed, which CheckState uses to measure the delay.
	/// </summary>
	public float			setTime;

	public AudioSource ActiveAudioSource;
	public AudioSource LastAudioSource;

	public void InitializeStateMachine()
	{
		finiteStateMachine = new FiniteStateMachine<SoundStateMachine, AmbientSoundState>(this);

		foreach (var state	in possibleStates)
			finiteStateMachine.RegisterState(new GameSoundState(state));
	}

	public void				CheckState()
	{
		if (finiteStateMachine != null &&
			finiteStateMachine.CurrentState != null &&
			!finiteStateMachine.CurrentState.IsActive() &&
			Time.time - setTime > delay.CurrentValue)
		{
			setTime				= Time.time;
			// The delay is re-rolled after each replay so the gaps vary.
			delay.CurrentValue	= delay.RandomValue;
			finiteStateMachine.CurrentState.Enter();
		}
	}

	public void SetState(AmbientSoundState state)
	{
		// A call made before initialization only initializes and returns, so the requested state
		// is not applied until SetState is called again.
		if (finiteStateMachine == null)
		{
			Debug.LogWarning("finiteStateMachine == null.");
			InitializeStateMachine();
			return;
		}

		if (finiteStateMachine.CurrentState != null)
		{
			// Requesting the current state again does nothing, so a playing sound is not
			// restarted.
			if (state == finiteStateMachine.GetCurrentState())
			{
				return;
			}

			if (finiteStateMachine.CurrentState is GameSoundState o && o.AudioSource)
			{
				ActiveAudioSource = LastAudioSource;
				LastAudioSource = o.AudioSource;
			}
		}

		// The cast holds because InitializeStateMachine registers only GameSoundState objects.
		var newState = ((GameSoundState)finiteStateMachine[state]);
		newState.AudioSource = ActiveAudioSource;
		finiteStateMachine.ChangeState(state);
	}
}
