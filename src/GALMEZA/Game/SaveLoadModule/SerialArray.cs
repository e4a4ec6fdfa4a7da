using System;

namespace GALMEZA.Game.SaveLoadModule
{
    /// <summary>
    /// A list of SerialObjects in the form JsonUtility writes (it takes no bare arrays).
    /// </summary>
    [Serializable]
    public class SerialArray
    {
        public SerialObject[] SerialObjects;

        public SerialArray()
        {
        }

        public SerialArray(SerialObject[] serialObjects)
        {
            SerialObjects = serialObjects;
        }
    }
}
