using GALMEZA.Game.UI;
using UnityEngine;
using UnityEngine.UI;

public class TimeAdminUIController : MonoBehaviour
{
	public InputField Count;

	public void Add()
	{
		int count = int.Parse(Count.text);
		TimeManager.Instance.AddMinutes(count);
	}
}
