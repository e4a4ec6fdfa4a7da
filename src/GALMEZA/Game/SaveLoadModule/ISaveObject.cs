/*
 * Declares enable and disable hooks plus save and load callbacks, each keyed by an integer id.
 */
namespace GALMEZA.Game.SaveLoadModule
{
    public interface ISaveObject
    {
        void OnEnable();
        void OnDisable();
        void OnSaveHandler(int id);
        void OnLoadHandler(int id);
    }
}
