using System.Collections.Generic;
using System.Linq;

/// <summary>
/// State machine of an entity: registered states, one current state. Changing state exits the
/// current one and enters the new one; Update runs the current state's Execute.
/// </summary>
public class FiniteStateMachine<TEntity, TId>
{
	private readonly TEntity _owner;

	public List<FSMState<TEntity, TId>> StatesList = new List<FSMState<TEntity, TId>>();

	public FSMState<TEntity, TId> CurrentState { get; private set; }

	public FiniteStateMachine(TEntity owner)
	{
		_owner = owner;
	}

	public FSMState<TEntity, TId> this[int index]
	{
		get { return StatesList[index]; }
	}

	public FSMState<TEntity, TId> this[TId id]
	{
		get { return StatesList.FirstOrDefault(state => EqualityComparer<TId>.Default.Equals(state.StateID, id)); }
	}

	public void RegisterState(FSMState<TEntity, TId> state)
	{
		state.Entity = _owner;
		StatesList.Add(state);
	}

	public void ChangeState(FSMState<TEntity, TId> state)
	{
		if (CurrentState != null)
		{
			CurrentState.Exit();
		}
		CurrentState = state;
		if (CurrentState != null)
		{
			CurrentState.Enter();
		}
	}

	/// <summary>
	/// Changes to the registered state with this id (none when no state has it). Generic, so that
	/// ChangeState(null) means the state overload.
	/// </summary>
	public void ChangeState<TKey>(TKey id) where TKey : TId
	{
		ChangeState(this[id]);
	}

	public TId GetCurrentState()
	{
		return CurrentState != null ? CurrentState.StateID : default(TId);
	}

	public void Update()
	{
		if (CurrentState != null)
		{
			CurrentState.Execute();
		}
	}
}
