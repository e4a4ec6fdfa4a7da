/*
 * Writes a caption into an optional Text and empties it on Clear, after the base module's own
 * clearing.
 */
using UnityEngine;
using UnityEngine.UI;


namespace GALMEZA.Portable.UI.Modules
{
    public class DescriptionUIModule : SimpleUIModule
    {
        [Header("Description")]
        public Text Description;

        /// <summary>
        /// When the Text reference is unassigned, both this and Clear do nothing.
        /// </summary>
        public void SetDescription(string text)
        {
            if (Description)
            {
                Description.text = text;
            }
        }
        public override void Clear()
        {
            base.Clear();
            if (Description)
            {
                Description.text = string.Empty;
            }

        }
    }
}
