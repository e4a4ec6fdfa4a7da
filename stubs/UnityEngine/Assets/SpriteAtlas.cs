// Engine stand-in: UnityEngine.U2D.SpriteAtlas and SpriteAtlasManager. An atlas knows the names of its
// sprites (the host gives them); the sprites it hands out are blank placeholders, clones as in Unity
// ("Name(Clone)").
using System;
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly List<string> m_SpriteNames = new List<string>();

        /// <summary>Host-facing: the names of the sprites this atlas holds.</summary>
        public void AddSprites(params string[] spriteNames)
        {
            m_SpriteNames.AddRange(spriteNames);
        }

        public int spriteCount
        {
            get { return m_SpriteNames.Count; }
        }

        public Sprite GetSprite(string name)
        {
            return Sprite.Placeholder(name + "(Clone)");
        }

        public int GetSprites(Sprite[] sprites)
        {
            int n = Math.Min(sprites.Length, m_SpriteNames.Count);
            for (int i = 0; i < n; i++)
                sprites[i] = GetSprite(m_SpriteNames[i]);
            return n;
        }
    }

    public static class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
    }
}
