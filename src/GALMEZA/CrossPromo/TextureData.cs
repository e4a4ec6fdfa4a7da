/*
 * Holds a width and height pair, defaulting to 1280 by 720.
 */
using UnityEngine;

namespace GALMEZA.CrossPromo
{
    public class TextureData
    {
        public int Width = 1280;
        public int Height = 720;
    }
}
