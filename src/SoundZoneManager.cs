/*
 * Keeps the registered sound zones and answers which of them contain a point. GetZone picks the
 * match with the smallest transform scale, so a zone nested inside another wins.
 */
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class SoundZoneManager : SingletonMonoBehaviour<SoundZoneManager>
{
	public List<SoundZone>				SoundZones		= new List<SoundZone>();
	
	public void AddZone(SoundZone zone)
	{
		// Duplicates are skipped, so each zone appears once however often it registers.
		if (!SoundZones.Contains(zone))
			SoundZones.Add(zone);
	}

	public SoundZone[]	CheckZones(Vector3 position)
	{
		return SoundZones.Where(x => x.Check(position)).ToArray();
	}

	public SoundZone	GetZone(Vector3 position)
	{
		return GetSmalest(SoundZones.Where(x => x.Check(position)));
	}

	public SoundZone	GetSmalest(IEnumerable<SoundZone> zones)
	{
		float size		= float.MaxValue;
		SoundZone zone	= null;

		foreach (var iz	in zones)
		{
			// Compares the squared length of lossyScale, not the bounds volume: scale (2,2,2)
			// gives 12 and beats (3,3,3) at 27. The first zone wins on a tie, and the result is
			// null when nothing matches.
			var lScale = iz.transform.lossyScale.sqrMagnitude;
			if (lScale < size)
			{
				zone	= iz;
				size	= lScale;
			}
		}

		return zone;
	}
}
