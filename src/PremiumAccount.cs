/*
 * Holds a static premium flag that stays false until Initialize sets it to whatever a TimeEvent
 * under PREMIUM_ACCOUNT_KEY returns from Load.
 */
using UnityEngine;

public class PremiumAccount : MonoBehaviour
{
    #region Constants
    public const string PREMIUM_ACCOUNT_KEY = "cca_muimerp";
    #endregion
    
    #region Static Properties

    public static bool IsPremium { get; private set; }
    #endregion
    
    public TimeEvent TimeEvent;

    public void Initialize()
    {
        TimeEvent = new TimeEvent(PREMIUM_ACCOUNT_KEY, 0, -1);
        IsPremium = TimeEvent.Load();
    }

    public void Activate()
    {
    }
}
