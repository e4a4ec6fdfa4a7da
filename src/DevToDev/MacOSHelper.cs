/*
 * Empty DevToDev helper classes. Every dtd_ method that returns a string returns null, and the
 * void methods do nothing, so calls through MacOSHelper have no effect.
 */
using UnityEngine;

namespace DevToDev
{
	public class MacOSHelperNative
	{
	}

	public class MacOSHelper
	{
		public static string dtd_g()
		{
			return null;
		}

		public  static string dtd_o()
		{
			return null;
		}


		public  static string dtd_p()
		{
			return null;
		}

		public  static string dtd_a()
		{
			return null;
		}

		public  static string dtd_e()
		{
			return null;
		}

		public  static string dtd_f()
		{
			return null;
		}

		public  static string dtd_d()
		{
			return null;
		}

		public  static void dtd_z()
		{
		}

		public  static string dtd_i(string a)
		{
			return null;
		}

		public  static void dtd_j(string a)
		{
		}
	}
}
