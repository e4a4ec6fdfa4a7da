// Stand-in for the Android native plugin's Texture2D.ToSprite() extension: a sprite covering the whole texture.
using UnityEngine;

public static class Texture2DExtensions
{
    public static Sprite ToSprite(this Texture2D texture)
    {
        return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
