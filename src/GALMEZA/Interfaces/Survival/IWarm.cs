/*
 * Exposes a readable and writable RangedFloatValue named Warm for survival-related objects.
 */
using GALMEZA.Reusable;

namespace GALMEZA.Interfaces.Survival
{
	public interface IWarm
	{
		RangedFloatValue Warm { get; set; }
	}
}
