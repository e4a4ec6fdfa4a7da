/*
 * Command codes of the cross-promo statistics, sent as one byte by PromoStatistic: a banner shown
 * (0), then a click on it (1).
 */
namespace GALMEZA.CrossPromo.Statistic
{
	public enum PromoCmd
	{
		SHOW_BANNER = 0,
		CLICK_BANNER = 1
	}
}
