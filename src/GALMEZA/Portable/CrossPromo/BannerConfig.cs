/*
 * Shape of the cross-promo config that JsonUtility fills from downloaded JSON; each banner can
 * fetch its own image and keep it as a sprite.
 */
using System;
using System.Collections.Generic;
using GALMEZA.Patterns;
using UnityEngine;

namespace GALMEZA.Portable.CrossPromo
{
    [Serializable]
    public class BannerConfig
    {
        [Serializable]
        public class Banner
        {
            public System.Collections.IEnumerator LoadImage(Action<Banner> callback = null)
            {
                // Only the success path stores the sprite and fires the callback; an error is only
                // logged, so BannerSprite stays null.
                yield return Base.WWWLoad(ImageURL, (progress) => { }, (error) =>
                 {
                     Debug.Log("Load Image Error .. " + error);
                 }, (texture) =>
                 {
                     BannerSprite = texture.ToSprite();
                     if (callback != null)
                     {
                         callback(this);
                     }
                 });
            }

            public string ImageURL;
            public string StoreURL;
            public float Chanse;
            public string[] SourceApplications;

            /// <summary>
            /// Not serialized, so JSON never sets it; only LoadImage fills it at runtime.
            /// </summary>
            [NonSerialized] public Sprite BannerSprite;
        }

        public Banner[] Banners;
    }
}
