/*
 * Default state for the SmartAI machine: never eligible, ended at once and doing nothing. Its
 * StateID throws, so a subclass that does not override it fails when its ID is read.
 */
using System;
using GALMEZA.Game.AI;

[Serializable]
public class SmartAIBehaviourState : FSMState<SmartAI, States>
{
    public override States StateID => throw new ArgumentException("State ID not spicified in child class");
    public override bool IsActive()
    {
        return false;
    }

    public override bool IsEnded()
    {
        return true;
    }

    public override void Enter()
    {
        
    }

    public override void Execute()
    {
        
    }

    public override void Exit()
    {
        
    }
}
