/*
 * Plays a tutorial hand animation for a chosen gesture. StartGesture activates the object, shows
 * the hand, sets the Animator's ActionID integer to the gesture's enum number and then sets the
 * UseAction bool. Enabling or disabling the object clears UseAction, so the animation does not
 * carry over between showings.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.UI.Gestures
{
    public class GestureManager : MonoBehaviour
    {
        [SerializeField] GameObject _hand;
        [SerializeField] GameObject _highLight;
        [SerializeField] Animator _handAnimator;

        private const string BOOL_ACTION = "UseAction";
        private const string ACTION_ID = "ActionID";

        public enum GestureType
        {
            /// <summary>
            /// These numbers reach the Animator as integers and must match the ActionID values its
            /// transitions expect.
            /// </summary>
            SlideHorizontalBoth = 0,
            SlideHorizontalLeft = 1,
            SlideHorizontalRight = 2,
            SlideVerticalBoth = 3,
            SlideVerticalUp = 4,
            SlideVerticalDown = 5,
            Tap = 6
        }

        public void OnEnable()
        {
            _handAnimator.SetBool(BOOL_ACTION, false);
        }

        private void OnDisable()
        {
            _handAnimator.SetBool(BOOL_ACTION, false);
        }

        public void StartGesture(GestureType gesture)
        {
            gameObject.SetActive(true);
            // SetActiveAll only toggles the hand, so this hides it briefly before the next line
            // shows it again.
            SetActiveAll(false);
            _hand.SetActive(true);
            SetAnimation(gesture);
        }

        private void SetAnimation(GestureType gesture)
        {
            // For example, Tap sends 6.
            _handAnimator.SetInteger(ACTION_ID, (int) gesture);
            _handAnimator.SetBool(BOOL_ACTION, true);
        }

        public void SetActiveAll(bool state)
        {
            _hand.SetActive(state);
        }
        
    }
}
