/*
 * One ambient sound state in SoundStateMachine's FSM, built from a PairStateSound. Enter starts
 * the event on its assigned AudioSource at zero volume and fades it up to a random volume. Exit
 * swaps the machine's audio sources and fades this source down to silence.
 */
using GALMEZA.Reusable.Scriptable;
using UnityEngine;

public class GameSoundState : FSMState<SoundStateMachine, AmbientSoundState>
{
	public FadingAudioEvent AudioEvent;
	public AmbientSoundState _state;

	public AudioSource AudioSource;

	public GameSoundState(PairStateSound pair)
	{
		_state = pair.state;
		AudioEvent = pair.AudioEvent;
	}

	public override AmbientSoundState StateID => _state;

	public override bool IsActive()
	{
		return AudioSource != null && AudioSource.isPlaying;
	}

	public override void	Enter()
	{
		if (!AudioEvent)
			return;

		AudioEvent.Play(AudioSource);
		// Volume is zeroed after Play so the fade starts from silence.
		AudioSource.volume = 0.0f;
		AudioEvent.Fade(AudioEvent.Volume.RandomValue, AudioSource, Entity);
	}

	public override void	Exit()
	{
		if (AudioSource)
		{
			// This is the same swap SoundStateMachine.SetState performs: the previous source
			// becomes active and this state's source becomes the last one.
			Entity.ActiveAudioSource = Entity.LastAudioSource;
			Entity.LastAudioSource	= AudioSource;
		}

		if (AudioEvent)
		{
			AudioEvent.Fade(0.0f, AudioSource, Entity);
		}
	}
}
