/*
 * Serves sprites by name from one SpriteAtlas and answers Unity's atlasRequested callback by
 * loading the atlas from Resources by its tag. The sprite array is filled lazily from the atlas,
 * with each name cut at its first '('. Awake clears the array and rebuilds it. ToSprite normalizes
 * the requested name through DataBaseManager.ClearName and then matches it case-insensitively.
 */
using System;
using System.Linq;
using GALMEZA.Patterns;
using GALMEZA.Game.DataBase;
using UnityEngine;
using UnityEngine.U2D;

public class SpriteManager : Singleton<SpriteManager>
{
    [SerializeField] private Sprite[] _sprites;

    [SerializeField] private SpriteAtlas _atlas;

    public override void Awake()
    {
        base.Awake();
        Initialize();
    }

    private void OnEnable() => SpriteAtlasManager.atlasRequested += RequestAtlas;
    
    private void OnDisable() => SpriteAtlasManager.atlasRequested -= RequestAtlas;
    
    private void RequestAtlas(string tag, Action<SpriteAtlas> callback)
    {
        var sa = Resources.Load<SpriteAtlas>(tag);
        // The callback receives whatever Resources.Load returns, which is null when no atlas by
        // that name exists under Resources.
        callback(sa);
    }
    
    [ContextMenu("Init")] private void Initialize()
    {
        // Clearing the array and then reading Sprites forces the lazy getter to rebuild the cache
        // now; the length is read only to trigger that rebuild.
        _sprites = null;
        var l = Sprites.Length;
    }

    private Sprite[] Sprites
    {
        get
        {
            if (_sprites == null)
            {
                _sprites = new Sprite[_atlas.spriteCount];
                _atlas.GetSprites(_sprites);
                for (int i = 0; i < _sprites.Length; i++)
                {
                    // "Coin(Clone)" becomes "Coin", so lookups match the plain sprite name.
                    _sprites[i].name = _sprites[i].name.Split('(')[0];
                }
            }
            return _sprites;
        }
    }

    public Sprite ToSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            Debug.LogWarning("[SpriteManager]::ToSprite::No Sprite " + name);
            return null;
        }

        name = DataBaseManager.ClearName(name);

        // Returns the first match in atlas order and skips null entries. A miss is logged and
        // returns null.
        var s = Sprites.FirstOrDefault(x => x != null && string.Equals(x.name, name, StringComparison.CurrentCultureIgnoreCase));
        if (s == null)
        {
            Debug.LogWarning("[SpriteManager]::ToSprite::No Sprite " + name);
        }
        return s;
    }
}
