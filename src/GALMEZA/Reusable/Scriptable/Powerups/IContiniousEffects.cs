/*
 * Declares an effect with Execute and Exit steps and a read-only completion flag.
 */
namespace GALMEZA.Reusable.Scriptable.Powerups
{
	public interface IContiniousEffects
	{
		void Exit();

		void Execute();

		bool IsComplete { get; }
	}
}
