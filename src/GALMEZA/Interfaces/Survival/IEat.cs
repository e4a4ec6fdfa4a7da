/*
 * Exposes a readable and writable RangedFloatValue named Hunger for survival-related objects.
 */
using GALMEZA.Reusable;

namespace GALMEZA.Interfaces.Survival
{
	public interface IEat
	{
		RangedFloatValue Hunger { get; set; }
	}
}
