/*
 * Grants the experience bonus effect when a player start event fires, using a timer saved under
 * ExperienceBonusKey to decide. With no saved timer it schedules a start time and grants the
 * effect. With a loaded timer it grants the effect only when the timer reports IsStarted, and it
 * deletes the timer first.
 */
using System;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Level;
using GALMEZA.Reusable.Scriptable.Powerups;
using UnityEngine;

public class DailyExperienceController : MonoBehaviour
{
    [SerializeField]
    private ExperienceBonusEffect _effect;

    public const string ExperienceBonusKey = "emit_pxe_ylyad";

    /// <summary>
    /// Recreated on each player start, so it reflects what was loaded for the key at that moment.
    /// </summary>
    public AutoSavingTime Time;

    private void OnEnable()
    {
        PlayerStats.OnPlayerStart += ListenPlayerStart;
    }

    private void OnDisable()
    {
        PlayerStats.OnPlayerStart -= ListenPlayerStart;
    }

    private void ListenPlayerStart()
    {
        Time = new AutoSavingTime(ExperienceBonusKey);

        if (!Time.IsLoaded)
        {
            var now = TimeManager.CurrentDateTime;
            // Today's date at 15:00:00, moved one day ahead. For example, 09:30 on the 10th gives
            // 15:00:00 on the 11th, and AddDays rolls over month ends.
            Time.StartTime = new DateTime(now.Year, now.Month, now.Day,15,0,0).AddDays(1d);
            _effect.ApplyTo(PlayerLevelManager.Instance.gameObject);
        }
        else
        {
            if(Time.IsStarted)
            {
                // With the saved timer deleted, the next player start takes the not-loaded branch
                // and schedules a new start time.
                Time.Delete();
                _effect.ApplyTo(PlayerLevelManager.Instance.gameObject);
            }
        }
    }

    /// <summary>
    /// Editor context-menu shortcut that applies the effect without touching the saved timer.
    /// </summary>
    [ContextMenu("Add Effect")]
    private void AddEffect()
    {
        _effect.ApplyTo(PlayerLevelManager.Instance.gameObject);
    }
}
