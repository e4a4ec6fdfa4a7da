/*
 * Keeps a list of the EnvironmentObjects that report themselves active through a static event
 * while this manager is enabled, and answers radius queries against that list.
 */
using UnityEngine;
using GALMEZA.Patterns;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMEZA.Game.Environment
{
	public class EnvironmentManager : Singleton<EnvironmentManager> 
	{
		public List<EnvironmentObject> _activeEnbironment = new List<EnvironmentObject>();

		private void OnEnable()
		{
			EnvironmentObject.OnEnvironmentSetActive += ListenEnvironmenySetActive;

		}

		private void OnDisable()
		{
			EnvironmentObject.OnEnvironmentSetActive -= ListenEnvironmenySetActive;
		}

		public void ListenEnvironmenySetActive(EnvironmentObject environment, bool state)
		{
			if (state)
			{
				Register(environment);
			}
			else
			{
				Unregister(environment);	
			}
		}

		private void Register(EnvironmentObject environment)
		{
			if (!_activeEnbironment.Contains(environment))
			{
				_activeEnbironment.Add(environment);
			}
		}

		private void Unregister(EnvironmentObject environment)
		{
			_activeEnbironment.Remove(environment);
		}

		public List<EnvironmentObject> GetEnvironment(Transform root, float radius)
		{
		    // Unity's null comparison is true for destroyed objects, so this drops them.
		    _activeEnbironment.RemoveAll(x => x == null);

			List<EnvironmentObject> result = new List<EnvironmentObject>();


			foreach (var environment in _activeEnbironment)
			{
			    // Invisibility, clamped to 0..1 by Lerp, moves the test sphere forward and shrinks
			    // it. With radius 10, a value of 0 gives a 10-unit sphere around root. A value of
			    // 1 gives a 5-unit sphere centred 5 units ahead, so such objects are found only in
			    // front of root.
			    Vector3 target = Vector3.Lerp(root.position, root.position + root.forward * radius / 2.0f, environment.Invisibility);

			    float scanRadius = Mathf.Lerp(radius, radius / 2.0f, environment.Invisibility);
			    
				if (Vector3.Distance(environment.transform.position, target)
				    < scanRadius)
				{
					result.Add(environment);
				}
			}

			return result;
		}
	}
}
