/*
 * Holds one banner entry of the promo config; Json.NET maps the JSON fields onto these property
 * names.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace GALMEZA.CrossPromo
{
	public sealed class BannerInfo
	{
		public bool Active { get; set; }
		public string Banner_ID { get; set; }
		public string Banner_File { get; set; }
		public string Banner_Link { get; set; }
		public int Percent { get; set; }
	}
}
