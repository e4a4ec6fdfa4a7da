/*
 * Base for game events: holds an end time and an event name, and its hooks are virtual for derived
 * events. By default the condition is false and SetActive does nothing.
 */
using System;
using UnityEngine;

namespace GALMEZA.Game.Events
{
    public class SimpleGameEvent : MonoBehaviour
    {
        public DateTime EndTime;
        
        public GameEvents EventName;

        public virtual void SetActive(bool state)
        {
            
        }

        public virtual bool InCondition()
        {
            return false;
        }

        public void EnterAction()
        {
            
        }

        public void ExitAction()
        {
            
        }
    }
}
