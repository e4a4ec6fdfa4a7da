/*
 * Advances game time by the whole number of minutes typed into Count, ignoring text that is not an
 * int; negative values are passed on unchanged.
 */
using GALMEZA.Game.UI;
using UnityEngine;
using UnityEngine.UI;

public class TimeAdminUIController : MonoBehaviour
{
	public InputField Count;

	public void Add()
	{
		int count;
		if (!int.TryParse(Count.text, out count))
		{
			return;
		}
		TimeManager.Instance.AddMinutes(count);
	}
}
