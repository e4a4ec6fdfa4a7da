/*
 * Exposes a settable RangedFloatValue named Speed, so callers can replace the whole value.
 */
using GALMEZA.Reusable;

namespace GALMEZA.Interfaces.Survival
{
	public interface ISpeed
	{
		RangedFloatValue Speed { get; set; }
	}
}
