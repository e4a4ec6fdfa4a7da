/*
 * Shows a sale banner whose countdown ends 24 hours after the first launch, and hides it when time
 * runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopSaleUIController : MonoBehaviour
{
    private DateTime _firstLaunch;
    private DateTime _saleTime;

    [SerializeField]
    private Text _timerText;
    [SerializeField]
    private Text _percentsText;

    /// <summary>
    /// Before Start runs, _saleTime holds its default value, so this reports false.
    /// </summary>
    public bool IsActive
    {
        get { return (_saleTime - TimeManager.CurrentDateTime).TotalSeconds > 0; }
    }

    /// <summary>
    /// A value of 30 is shown as "-30%".
    /// </summary>
    public void IndicateSale(int percents)
    {
        _percentsText.text = String.Format("-{0}%", percents);
    }

    private void Start()
    {
        _firstLaunch = TimeManager.GetFirstLaunchTime();
        _saleTime = _firstLaunch.AddHours(24);
    }

    private TimeSpan ts;

    /// <summary>
    /// Recomputes the remaining time every frame and deactivates the object once the time reaches
    /// zero or goes below it.
    /// </summary>
    private void Update()
    {
        ts = _saleTime - TimeManager.CurrentDateTime;

        // turn off if time is out
        if(ts.TotalSeconds <= 0)
        {
            gameObject.SetActive(false);
            Debug.Log("SALE ENDED "+ ts);
            return;
        }

        // Formats hours, minutes and seconds as two digits each, for example "05:07:09".
        _timerText.text = String.Format("{0:00}:{1:00}:{2:00}", 
            ts.Hours, ts.Minutes, ts.Seconds);
    }
}
