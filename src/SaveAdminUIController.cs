/*
 * Buttons that save everything or delete every saved key under SaveController.GlobalSaveId.
 */
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;

public class SaveAdminUIController : UnityEngine.MonoBehaviour
{
    public void Save()
    {
        // Unity's object truth test treats a missing or destroyed SaveController as false, and the
        // button then does nothing.
        if (SingletonMonoBehaviour<SaveController>.Instance)
        {
            SingletonMonoBehaviour<SaveController>.Instance.SaveAll(SaveController.GlobalSaveId);
        }
    }

    public void Clear()
    {
        if (SingletonMonoBehaviour<SaveController>.Instance)
        {
            SingletonMonoBehaviour<SaveController>.Instance.DeleteAllKeys(SaveController.GlobalSaveId);
        }
    }
}
