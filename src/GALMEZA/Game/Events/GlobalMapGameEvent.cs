/*
 * A game event whose condition holds until it is marked demoted. The demoted flag is stored as the
 * presence of a PlayerPrefs key, so the stored string is irrelevant.
 */
using UnityEngine;

namespace GALMEZA.Game.Events
{
	public class GlobalMapGameEvent : SimpleGameEvent
	{
		public const string GLOBAL_MAP_KEY = "GLOBAL_MAP_KEY";

		/// <summary>
		/// Setting false deletes the key, which makes InCondition true again.
		/// </summary>
		public bool IsDemoted {
			get { return PlayerPrefs.HasKey(GLOBAL_MAP_KEY); }
			set
			{
				if (value)
				{
					PlayerPrefs.SetString(GLOBAL_MAP_KEY, string.Empty);
				}
				else
				{
					PlayerPrefs.DeleteKey(GLOBAL_MAP_KEY);
				}
			}
		}

		public GameObject[] prefabs;
		public Transform[] locations;

		public override bool InCondition()
		{
			return !IsDemoted;
		}
	}
}
