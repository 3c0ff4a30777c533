/*
 * A serializable holder for a level's win rule. It keeps one instance per kind, and GetRule
 * returns the one that ruleType picks, defaulting to the targets-hit rule.
 */
using System;
using UnityEngine;

namespace Gameplay.Rules
{
	[Serializable]
	public class SerializedLevelWinRule
	{
		[Serializable]
		public enum WinRuleType
		{
			TARGET_POINTS,
			TARGET_KILLS,
			OUT_OF_TIME,
			ROPE_KILL
		}

		public TargetPointsRule pointsRule = new TargetPointsRule();
		public TargetKillsRule killsRule = new TargetKillsRule();
		public OutOfTimeRule outOfTimeRule = new OutOfTimeRule();
		public RopeKillRule ropeKillRule = new RopeKillRule();
		public WinRuleType ruleType = WinRuleType.TARGET_KILLS;

		public Rule GetRule()
		{
			switch (ruleType)
			{
				case WinRuleType.TARGET_POINTS:
					return pointsRule;
				case WinRuleType.TARGET_KILLS:
					return killsRule;
				case WinRuleType.OUT_OF_TIME:
					return outOfTimeRule;
				case WinRuleType.ROPE_KILL:
					return ropeKillRule;
			}

			// Unlisted enum values fall back to the time rule, which is the same instance
			// OUT_OF_TIME returns.
			return outOfTimeRule;
		}
	}
}
