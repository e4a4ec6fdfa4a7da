/*
 * Ad kinds where each value other than NONE is a distinct single bit, so values can be combined
 * with OR.
 */
namespace GALMEZA.Plugins.Advertise.Common
{
    public enum AdvertiseTypes
    {
        NONE = 0x0,
        INTERSTITIAL = 0x2,
        BANNER = 0x4,
        BANNER_BOTTOM = 0x8,
        BANNER_TOP = 0x10,
        REWARDED_VIDEO = 0x80,
    }
}
