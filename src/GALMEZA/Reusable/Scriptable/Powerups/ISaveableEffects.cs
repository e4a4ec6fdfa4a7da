/*
 * Declares an effect kept under a read-only SaveKey and handled through Save, Load and Delete.
 */
namespace GALMEZA.Reusable.Scriptable.Powerups
{
	public interface ISaveableEffects
	{
		string SaveKey { get; }

		void Save();

		void Load();

		void Delete();
	}
}
