/*
 * Keeps a record of game events and re-announces them as one keyed signal. The constructor
 * subscribes to the craft, player, inventory and attack signals. Each handler builds a key, stores
 * the latest value under it, then fires the aggregator signal with only the key. Listeners such as
 * HasWorkbenchObserver can then ask IsEventRecived or GetEventValue about it, and the whole record
 * can be copied out or replaced.
 */
using System.Collections.Generic;
using Zenject;

public class EventAggregator
{
	private CraftSignal _craft;
	private PlayerSignal _player;
	private InventorySignal _inventory;
	private AttackSignal _attack;
	private EventAggregatorSignal _mySignal;

	/// <summary>
	/// Key is the event name, with an ID appended for craft, inventory and attack events; value is
	/// the most recent value, so a repeated key overwrites rather than accumulates.
	/// </summary>
	private Dictionary<string, string> _recievedEvents = new Dictionary<string, string>();

	private EventAggregator(EventAggregatorSignal eventSignal, CraftSignal craft, PlayerSignal player,
		InventorySignal inventory, AttackSignal attack)
	{
		_craft = craft;
		_player = player;
		_mySignal = eventSignal;
		_inventory = inventory;
		_attack = attack;

		_craft.Listen(OnCraftEventRecieved);
		_player.Listen(OnEventRecieved);
		_inventory.Listen(OnInventoryRecieved);
		_attack.Listen(OnAttackRecieved);
	}

	public void SetRecievedEvents(Dictionary<string, string> events)
	{
		// Both directions copy the dictionary, so the caller and the aggregator never share one
		// instance.
		_recievedEvents = new Dictionary<string, string>(events);
	}

	public Dictionary<string, string> GetRecievedEvents()
	{
		return new Dictionary<string, string>(_recievedEvents);
	}

	public void ReportEvent(string eventName)
	{
		OnEventRecieved(eventName, string.Empty);
	}

	public void ReportEvent(string eventName, string value)
	{
		OnEventRecieved(eventName, value);
	}

	private void OnEventRecieved(string action, string value)
	{
		if (_recievedEvents.ContainsKey(action))
		{
			_recievedEvents[action] = value;
		}
		else
		{
			_recievedEvents.Add(action, value);
		}

		// Fired only after storing, so a listener reacting to the key already sees the new value.
		_mySignal.Fire(action);
	}

	void OnCraftEventRecieved(string action, string itemID, string count)
	{
		// E.g. CompleteCraft with item 12 and count 3 is stored as CompleteCraft12 = 3.
		OnEventRecieved(action + itemID, count);
	}

	void OnInventoryRecieved(string action, string itemID, string count)
	{
		OnEventRecieved(action + itemID, count);
	}

	void OnAttackRecieved(string action, string targetID, string weaponID)
	{
		OnEventRecieved(action + targetID, weaponID);
	}

	public bool IsEventRecived(string eventName)
	{
		return _recievedEvents.ContainsKey(eventName);
	}

	public string GetEventValue(string eventName)
	{
		// Events never seen read as "0" rather than null.
		return IsEventRecived(eventName) ? _recievedEvents[eventName] : "0";
	}
}
