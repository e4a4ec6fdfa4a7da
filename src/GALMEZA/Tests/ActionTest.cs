/*
 * Logs how static event delegates behave under assignment and +=. Call copies _act2 into _act1 and
 * then extends _act2 with _act3. Delegates are immutable, so on the first call _act1 logs only
 * act2 while _act2 logs act2 and then act3.
 */
using System;
using UnityEngine;

namespace GALMEZA.Tests
{
    public class ActionTest : MonoBehaviour
    {
        public static event Action _act1 = () => { Debug.Log("act1"); };
        public static event Action _act2 = () => { Debug.Log("act2"); };
        public static event Action _act3 = () => { Debug.Log("act3"); };


        public void OnEnable()
        {
            _act1 = _act2;
        }

        [ContextMenu("Call")]
        public void Call()
        {
            _act1 = _act2;

            _act2 += _act3;
            Debug.Log("|ACT 1|");
            _act1?.Invoke();

            Debug.Log("|ACT 2|");
            _act2?.Invoke();
        }
    }
}
