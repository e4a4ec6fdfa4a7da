/*
 * Lets texture.LoadImage(bytes) forward to ImageConversion.LoadImage and return its success flag.
 */
using UnityEngine;

namespace UnityEngine
{
    public static class EditorExtensions
    {
        public static bool LoadImage(this Texture2D texture, byte[] data)
        {
            return ImageConversion.LoadImage(texture, data);
        }
    }
}
