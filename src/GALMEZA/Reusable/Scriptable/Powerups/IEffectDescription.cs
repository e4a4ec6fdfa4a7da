/*
 * Declares settable display data for an effect: a Unity Sprite icon, a name and a description.
 */
using UnityEngine;

namespace GALMEZA.Reusable.Scriptable.Powerups
{
	public interface IEffectDescription
	{
		Sprite Icon { get; set; }

		string Name { get; set; }

		string Description { get; set; }
	}
}
