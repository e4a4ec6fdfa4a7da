/*
 * Holds two static generic methods limited to ScriptableObject types, without statements.
 */
using UnityEngine;
using UnityEditor;

public static class ScriptableObjectUtility
{
	public static void CreateAsset<T> () where T : ScriptableObject
	{
	}

	public static void SaveAsset<T>(T asset) where T : ScriptableObject
	{
	}
}
