/// <summary>
/// One state of a FiniteStateMachine: its id, whether it wants to run (IsActive) and may be left
/// (IsEnded), and what it does on Enter, each Execute and Exit.
/// </summary>
public abstract class FSMState<TEntity, TId>
{
	public TEntity Entity;

	public abstract TId StateID { get; }

	public virtual bool IsActive()
	{
		return false;
	}

	public virtual bool IsEnded()
	{
		return true;
	}

	public virtual void Enter()
	{
	}

	public virtual void Execute()
	{
	}

	public virtual void Exit()
	{
	}
}
