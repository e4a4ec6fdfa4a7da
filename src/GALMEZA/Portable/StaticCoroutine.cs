/*
 * Starts coroutines on the shared singleton Instance, so plain classes such as PromoConfigLoader
 * can run them; the Func overload calls the factory first.
 */
using System.Collections;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Portable
{
	public class StaticCoroutine : AutoSingletonMonoBehaviour <StaticCoroutine>
	{
		public static void DoCoroutine(IEnumerator routine)
		{
			Instance.StartCoroutine(routine);
		}

		public static void DoCoroutine(System.Func<IEnumerator> routine)
		{
			Instance.StartCoroutine(routine());
		}
	}
}
