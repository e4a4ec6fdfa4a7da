/*
 * Shows a localized tip and lights the new-info badge whenever QuestGameManager reports a quest
 * completed, added or updated. The tip text depends on the quest's state. The badge stays on until
 * HideBtn is called.
 */
using UnityEngine;
using UnityEngine.UI;

using GALMEZA.Game.QuestSystem;
using GALMEZA.Localization;
using GALMEZA.Game.Tips;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Game.UI.Quest {
	public class QuestUINotification : MonoBehaviour {
		[SerializeField]
		private Image _newInfoImage;

		private void OnEnable() {
			QuestGameManager.OnQuestComplete += UpdateQuestInfo;
			QuestGameManager.OnQuestAdded += UpdateQuestInfo;
			QuestGameManager.OnQuestUpdate += UpdateQuestInfo;
		}

		private void OnDisable() {
			QuestGameManager.OnQuestComplete -= UpdateQuestInfo;
			QuestGameManager.OnQuestAdded -= UpdateQuestInfo;
			QuestGameManager.OnQuestUpdate -= UpdateQuestInfo;
		}

		/// <summary>
		/// States other than Complete, New and InProgress show no tip but still enable the badge.
		/// </summary>
		private void UpdateQuestInfo(QuestUnit quest) {
			switch (quest.State) {
				case QuestState.Complete:
					AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip(LocalizationManager.GetQuestNotification("Complete"), 3f, 0);
					break;
				case QuestState.New:
					AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip(LocalizationManager.GetQuestNotification("New"), 3f, 0);
					break;
				case QuestState.InProgress:
					AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip(LocalizationManager.GetQuestNotification("Update"), 3f, 0);
					break;
			}
			if (_newInfoImage != null) {
				_newInfoImage.enabled = true;
			}
		}

		public void HideBtn() {
			_newInfoImage.enabled = false;
		}
	}
}
