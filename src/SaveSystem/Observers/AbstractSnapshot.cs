/*
 * Base for saved state that serializes itself to a string through GetData.
 */
using Newtonsoft.Json;

namespace SaveSystem.Observers
{
	public abstract class AbstractSnapshot
	{
		public abstract string GetData();
	}
}
