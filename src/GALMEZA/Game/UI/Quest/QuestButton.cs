/*
 * Button handler that opens the quest window through a QuestUIProxy found in the scene.
 */
using UnityEngine;
using GALMEZA.Game.UI.Quest;

namespace GALMEZA.Game.UI.Quest {
	public class QuestButton : MonoBehaviour {

		private QuestUIProxy _controller;

		/// <summary>
		/// Searches the scene only while nothing usable is cached, so a destroyed proxy is looked
		/// up again.
		/// </summary>
		private QuestUIProxy GetQuestUIController() {
			if(_controller == null) { 
				_controller = GameObject.FindObjectOfType<QuestUIProxy>();
			}
			return _controller;
		}

		public void BtnShowUI() {
			QuestUIProxy controller = GetQuestUIController();
			if(controller != null) { 
				controller.SetWindowState(true);
			}
		}
	}
}
