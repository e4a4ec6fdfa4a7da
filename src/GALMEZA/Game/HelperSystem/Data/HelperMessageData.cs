/*
 * Serializable configuration for one helper message: its type, screen position, typing speed,
 * localization key and hint, plus optional highlight and gesture placement.
 * HelperController.GetConfiguration returns one of these for a message type, and actions pass it
 * to ShowMessage.
 */
using GALMEZA.Game.HelperSystem;
using GALMEZA.Game.UI;
using GALMEZA.Game.UI.Gestures;
using GALMEZA.Game.UI.Helper;

using UnityEngine;

namespace GALMEZA.Game.HelperSystem.Data
{
    [System.Serializable]
    public class HelperMessageData : IHelperUnit
    {
        public HelperMessageType MessageID;
        public HelperUIPositionType PositionID;
        public float TypingSpeed;
        public string LocalizationKey;
        public string Hint;

        public bool IsHighlightActive;
        public Vector2 HighlightOffset;
        public Vector2 HighlightScale;

        public bool IsGestureActive;
        public GestureManager.GestureType Gesture;
        public Vector2 GestureOffset;

        public HelperMessageType GetHelperMessageID()
        {
            return MessageID;
        }
    }
    
}
