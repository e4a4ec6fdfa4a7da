/*
 * Parent fishing panel that holds the pull and swipe sub-panels and a skip button. SetTitle
 * returns this so it can be chained after SetActiveController. Cancel aborts the session through
 * FishingSystem.Break, which raises OnFishingBreak but not OnFinishFishing.
 */
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Fishing
{
    public class FishingUIController : UIControllerParent
    {
        [SerializeField]
        [Header("Pull")]
        private UIController _panelPull;
        [SerializeField]
        [Header("Swipe")]
        private UIController _panelSwipe;

        
        [SerializeField]
        [Header("Skip button:")]
        private GameObject _breakButton;

        public Text Title;

        public FishingUIController SetTitle(string str)
        {
            if (Title)
            {
                Title.text = str;
            }
            
            return this;
        }

        public void Cancel()
        {
            FishingSystem.Instance.Break();
        }
        
       
    }

}
