/*
 * Serializable inspector pairs: a generic key and value, and an ambient state with its zones.
 */
using System;

[Serializable]
public class Pair<K, V>
{
	public K key;
	public V value;
}

[Serializable]
public class Pair_AmbientState_SoundZones
{
	public AmbientSoundState state;
	public SoundZone[] zones;
}
