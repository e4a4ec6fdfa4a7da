/*
 * Holds only a static event that other code can subscribe to as a banner-loaded signal.
 */
using System;
using GALMEZA.Patterns;
using UnityEngine;
using UnityEngine.Networking;

namespace GALMEZA.Portable.CrossPromo
{
    public class BannerLoader : MonoBehaviour 
    {
        public static event Action OnBannerLoaded;
    }
}
