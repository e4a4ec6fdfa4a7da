/*
 * Sets the DayCycleManager singleton's day-cycle Percents to a configured value at start, polling
 * each frame until that singleton exists.
 */
using UnityEngine;
using System.Collections;
using GALMEZA.Portable.Singletons;

public class SetDayTime : MonoBehaviour
{
    [SerializeField]
    bool SetOnStart = true;
    [SerializeField]
    private float DayTimePercents = .72f;

    void Start()
    {
        if (!SetOnStart)
            return;
        // Applied immediately when the singleton exists; otherwise the coroutine retries once per
        // frame.
        if (SingletonMonoBehaviour<DayCycleManager>.Instance != null)
            DayCycleManager.Instance.DayCycle.Percents = DayTimePercents;
        else
            StartCoroutine(SetGameTime(DayTimePercents));
    }

    IEnumerator SetGameTime(float time)
    {
        while (SingletonMonoBehaviour<DayCycleManager>.Instance == null)
            yield return null;
        DayCycleManager.Instance.DayCycle.Percents = time;
    }
}
