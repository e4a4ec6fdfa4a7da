/*
 * Declares a unit with a read-only scene name plus Initialize and Dispose calls.
 */
namespace GALMEZA.Patterns
{
	public interface IPortable
	{
		string sceneName
		{
			get;
		}

		void Initialize ( );

		void Dispose ( );
	}
}
