/*
 * Serializable inspector pairs that link ambient sound states to audio: one fading event per
 * state, or one continuous clip for a set of states.
 */
using System;

[Serializable]
public class PairStateSound
{
	public AmbientSoundState state;
	public GALMEZA.Reusable.Scriptable.FadingAudioEvent AudioEvent;
}

[Serializable]
public class PairAwalibleStateSound
{
	public GALMEZA.Reusable.Scriptable.SimpleAudioEvent ContiniousAudio;
	public AmbientSoundState[] AwalibleStates;
}
