/*
 * Exposes a RangedFloatValue named Health that has a getter only, so implementers need not offer a
 * setter.
 */
using GALMEZA.Reusable;

namespace GALMEZA.Interfaces.Survival
{
	public interface IHealth
	{
		RangedFloatValue Health { get; }
	}
}
