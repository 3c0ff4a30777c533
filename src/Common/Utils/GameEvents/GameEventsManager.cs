using UnityEngine;

namespace Common.Utils.GameEvents {
	public static class GameEventsManager
	{
		public delegate void OnGameEvent(GameEvent ev);
		static OnGameEvent handlers;
		/// <summary>
		/// Locking keeps concurrent subscribe and unsubscribe calls from overwriting each other's
		/// changes.
		/// </summary>
		public static event OnGameEvent listeners {add{lock(typeof(GameEventsManager)){handlers += value;}}remove{lock(typeof(GameEventsManager)){handlers -= value;}}}
		public static void Propagate(GameEvent ev) {
			if( handlers != null){ handlers(ev);}
		}
	}
}
