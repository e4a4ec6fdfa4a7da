/*
 * Reward kinds for ads, with NONE as zero and ADD_SOFT as one.
 */
namespace GALMEZA.Plugins.Advertise.Common
{
    public enum RewardTypes
    {
        NONE = 0x0,
        ADD_SOFT = 0x1,
    }
}
