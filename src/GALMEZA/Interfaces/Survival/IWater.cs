/*
 * Exposes a readable and writable RangedFloatValue named Thirst for survival-related objects.
 */
using GALMEZA.Reusable;

namespace GALMEZA.Interfaces.Survival
{
	public interface IWater
	{
		RangedFloatValue Thirst { get; set; }
	}
}
