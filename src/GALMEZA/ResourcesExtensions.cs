/*
 * Loads a TextAsset from Resources and deserializes its text as JSON into T; a missing asset
 * yields default(T), which is null for classes.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace GALMEZA
{
    //Additional class for load resources
	public static class ResourcesExtensions
	{
		public static T GetData<T>(string path)
		{
			TextAsset textAsset = Resources.Load<TextAsset>(path);
			if(textAsset != null)
			{
				return JsonConvert.DeserializeObject<T>(textAsset.text);
			}
			else
			{
				return default(T);
			}
		}
	}
}
