/*
 * Overrides road addition so that it raises the game's road-created event; the base OnAdd is not
 * called.
 */
using CityBuilderCore;
using UnityEngine;

namespace ELLEDEX
{
	public class TDRoadManager : DefaultRoadManager
	{
		protected override void OnAdd(Road road)
		{
			GameEvent.OnRoadCreate.Invoke(road);
		}
	}

}
