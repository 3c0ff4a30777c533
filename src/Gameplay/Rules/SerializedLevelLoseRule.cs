/*
 * A serializable holder for a level's lose rule. It keeps one preconfigured instance per rule
 * kind, and GetRule returns the instance that ruleType selects, so the other instances keep their
 * settings unused.
 */
using System;
using UnityEngine;

namespace Gameplay.Rules
{
	[Serializable]
	public class SerializedLevelLoseRule
	{
		[Serializable]
		public enum LoseRuleType
		{
			OUT_OF_TIME,
			OUT_OF_AMMO,
			DIE,
			HITTED_ALBINO,
			HITTED_ROPE
		}

		public OutOfTimeRule outOfTimeRule = new OutOfTimeRule();
		public OutOfAmmoRule outOfAmmoRule = new OutOfAmmoRule();
		public DieRule dieRule = new DieRule();
		public AlbinoRule albinoRule = new AlbinoRule();
		public RopeAlbinoRule ropeAlbinoRule = new RopeAlbinoRule();
		public LoseRuleType ruleType = LoseRuleType.OUT_OF_AMMO;
		
		public Rule GetRule()
		{
			switch (ruleType)
			{
				case LoseRuleType.OUT_OF_TIME:
					return outOfTimeRule;
				case LoseRuleType.OUT_OF_AMMO:
					return outOfAmmoRule;
				case LoseRuleType.HITTED_ALBINO:
					return albinoRule;
				case LoseRuleType.HITTED_ROPE:
					return ropeAlbinoRule;
			}

			// DIE has no case and falls through to here, as would any unlisted value.
			return dieRule;
		}
	}
}
