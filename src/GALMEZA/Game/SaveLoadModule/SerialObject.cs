using System;
using UnityEngine;

namespace GALMEZA.Game.SaveLoadModule
{
    /// <summary>
    /// A placed object as saves keep it: its resource name, position and rotation. Plain floats,
    /// so both the binary location file and JsonUtility can hold it.
    /// </summary>
    [Serializable]
    public class SerialObject
    {
        public string ObjectName;
        public float[] position;
        public float[] rotation;

        public SerialObject()
        {
        }

        public SerialObject(GameObject obj, string objectName, object data = null)
        {
            ObjectName = objectName;
            Vector3 p = obj.transform.position;
            Quaternion r = obj.transform.rotation;
            position = new[] { p.x, p.y, p.z };
            rotation = new[] { r.x, r.y, r.z, r.w };
        }

        public Vector3 Position
        {
            get { return new Vector3(position[0], position[1], position[2]); }
        }

        public Quaternion Rotation
        {
            get { return new Quaternion(rotation[0], rotation[1], rotation[2], rotation[3]); }
        }
    }
}
