/*
 * Shows the background image only when the player was not initialized during this session, checked
 * once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

using Gameplay.Player;

namespace Gameplay.States
{
	public class BackgroundController : MonoBehaviour
	{
		void Awake()
		{
			if (MonoBehaviourSingleton<Gameplay.Player.Player>.get.initializedDuringThisSession)
			{
				GetComponent<Image>().enabled = false;
			}
			else
			{
				GetComponent<Image>().enabled = true;
			}
		}
	}
}
