/*
 * A start parameter that carries a single LevelConfig to the state it starts.
 */
using UnityEngine;

using Common.Managers.Audio;
using Common.Managers.States;

using Gameplay.Audio;
using Gameplay.Rules;

namespace Gameplay.States
{
	public class DisplayRulesStateStartParameter : StartParameter
	{
		public LevelConfig levelConfig;
	}
}
