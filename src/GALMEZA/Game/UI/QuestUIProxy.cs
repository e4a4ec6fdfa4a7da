/*
 * Shows or hides the quest window's root object through one public method.
 */
using UnityEngine;

namespace GALMEZA.Game.UI
{
    public class QuestUIProxy : MonoBehaviour
    {
        [SerializeField]
        private GameObject _questRoot;

        public void SetWindowState(bool isActive)
        {
            _questRoot.SetActive(isActive);
        }
    }
}
