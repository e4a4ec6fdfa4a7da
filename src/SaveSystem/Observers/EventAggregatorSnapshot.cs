/*
 * JSON form of the aggregator's received-event dictionary; Json.NET uses the parameterless
 * constructor when reading it back.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SaveSystem.Observers
{
	public class EventAggregatorSnapshot : AbstractSnapshot
	{
		public Dictionary<string, string> RecievedEvents;

		[JsonConstructor]
		public EventAggregatorSnapshot()
		{
			;
		}

		public EventAggregatorSnapshot(EventAggregator aggr)
		{
			RecievedEvents = aggr.GetRecievedEvents();
		}

		public override string GetData()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
