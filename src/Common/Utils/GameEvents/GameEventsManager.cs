/*
 * Sends each game event to every handler subscribed to one shared static event.
 */
using UnityEngine;

namespace Common.Utils.GameEvents {
	public static class GameEventsManager
	{
		public delegate void OnGameEvent(GameEvent ev);
		public static event OnGameEvent listeners;
		public static void Propagate(GameEvent ev) {
			// The event is null while nobody has subscribed, so the call is skipped.
			if( listeners != null){ listeners(ev);}
		}
	}
}
