/*
 * Ties a confirmation step to the SimpleUISlot on the same GameObject. AskConfirm answers yes
 * straight away, and a yes answer triggers that slot's Click.
 */
using UnityEngine;
using UnityEngine.UI;


namespace GALMEZA.Portable.UI.Modules
{
    public class ConfirmationUIModule : SimpleUIModule
    {
        [Header("Confirmation")]
        public bool DoAsk = true;
        public SimpleUISlot _linkedSlot;
        public GameObject _confirmButtons;
        public GameObject Description;


        private void Reset()
        {
            _linkedSlot = GetComponent<SimpleUISlot>();
        }

        public void AskConfirm()
        {

            Unswer(true);
        }

        /// <summary>
        /// Only a true answer acts; false does nothing.
        /// </summary>
        public void Unswer(bool state)
        {
            if (state)
            {
                _linkedSlot.Click();
            }
        }
    }
}
