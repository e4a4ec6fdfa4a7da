/*
 * Top-level promo config JSON: config version, application id and the banner list.
 */
using System.Collections.Generic;

namespace GALMEZA.CrossPromo
{
	public sealed class BannersConfig
	{
		public int Version { get; set; }
		public int Application_ID { get; set; }
		public List<BannerInfo> Banners { get; set; }
	}
}
