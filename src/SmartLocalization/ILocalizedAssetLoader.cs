using UnityEngine;

namespace SmartLocalization
{
    /// <summary>
    /// Enum for coordinating with language tables as to what specific type the language asset is.
    /// </summary>
    public enum LocalizedObjectType
    {
        STRING,
        GAME_OBJECT,
        AUDIO,
        TEXTURE,
        TEXT_ASSET,
        FONT,
        INVALID
    }


    /// <summary>
    /// Interface to make a custom asset loader through SmartLocalization
    /// </summary>
    internal interface ILocalizedAssetLoader
    {
        T LoadAsset<T>(string assetKey, string languageCode) where T : Object;
    }
}
