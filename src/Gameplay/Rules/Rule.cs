/*
 * Defines the win and lose conditions a level can use. Each rule seeds the shared Stats in
 * Initialize, tests it in CheckRule, pushes the values it tracks to the gameplay UI connector, and
 * supplies tutorial and loss texts. RulesManager clears Stats and runs Initialize for every rule
 * before polling CheckRule, so each rule writes only the fields it later checks and can share a
 * Stats with other rules. No rule here allows scoring, and TargetPointsRule is the only one that
 * shows points.
 */
using System;
using UnityEngine;

using Gameplay.States;

namespace Gameplay.Rules
{
	[Serializable]
	public class TargetPointsRule : Rule
	{
		/// <summary>
		/// Initialize copies this into Stats.targetPoints, and CheckRule compares against that
		/// copy. For example, 10 means the rule holds once points reach 10.
		/// </summary>
		public int targetPoints = 1;

		public override void Initialize(Stats stats)
		{
			stats.targetPoints = targetPoints;
		}

		public override bool CheckRule(Stats stats)
		{
			return (stats.points >= stats.targetPoints);
		}

		public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector)
		{
			connector.ShowPoints(stats.points, stats.targetPoints);
		}

		public override bool AllowsScoring()
		{
			return false;
		}

		/// <summary>
		/// This is the only rule that returns true, so RulesManager.ShowsPoints reports true
		/// whenever this rule is in either list.
		/// </summary>
		public override bool ShowsPoints()
		{
			return true;
		}
		
		public override string GetTutorialDescription()
		{
			return ("Get " + targetPoints + " points");
		}
		
		public override string GetLoseDescription()
		{
			return string.Empty;
		}
	}
	
	[Serializable]
	public class TargetKillsRule : Rule
	{
		/// <summary>
		/// TargetKillsRule and RopeKillRule both write Stats.targetKills, so if both are in one
		/// level, the rule initialized last sets the target.
		/// </summary>
		public int targetKills = 1;

		public override void Initialize(Stats stats)
		{
			stats.targetKills = targetKills;
		}

		public override bool CheckRule(Stats stats)
		{
			return (stats.kills >= stats.targetKills);
		}

		public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector)
		{
			connector.ShowKills(stats.kills, stats.targetKills);
		}

		public override bool AllowsScoring()
		{
			return false;
		}

		public override bool ShowsPoints()
		{
			return false;
		}
		
		public override string GetTutorialDescription()
		{
			return ("Hit " + targetKills + " targets");
		}
		
		public override string GetLoseDescription()
		{
			return string.Empty;
		}
	}
	
	[Serializable]
	public class RopeKillRule : Rule
	{
		/// <summary>
		/// This field is private with no SerializeField, so it keeps 1 and a single kill meets the
		/// rule.
		/// </summary>
		int targetKills = 1;

		public override void Initialize(Stats stats)
		{
			stats.targetKills = targetKills;
		}

		public override bool CheckRule(Stats stats)
		{
			return (stats.kills >= stats.targetKills);
		}

		public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector)
		{
			connector.ShowKills(stats.kills, stats.targetKills);
		}

		public override bool AllowsScoring()
		{
			return false;
		}

		public override bool ShowsPoints()
		{
			return false;
		}
		
		public override string GetTutorialDescription()
		{
			return ("Hit the rope to win!");
		}
		
		public override string GetLoseDescription()
		{
			return string.Empty;
		}
	}
	
	[Serializable]
	public class OutOfAmmoRule : Rule
	{
		public uint ammo = 5;

		public override void Initialize(Stats stats)
		{
			// Both counts start equal, so 5 arrows show as 5 of 5 through ApplyStatsToConnector.
			stats.maxAmmo = stats.remainingAmmo = (int) ammo;
		}

		public override bool CheckRule(Stats stats)
		{
			// Using <= rather than == means the rule also holds if the count goes below zero.
			return (stats.remainingAmmo <= 0);
		}

		public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector)
		{
			connector.ShowAmmo(stats.remainingAmmo, stats.maxAmmo);
		}

		public override bool AllowsScoring()
		{
			return false;
		}

		public override bool ShowsPoints()
		{
			return false;
		}
		
		public override string GetTutorialDescription()
		{
			// The text uses the configured ammo, not the live Stats count, so it reads the same
			// throughout the level.
			return ("You have " + ammo + " arrows");
		}
		
		public override string GetLoseDescription()
		{
			return "OUT OF AMMO";
		}
	}
	
	[Serializable]
	public class OutOfTargetsRule : Rule
	{
		/// <summary>
		/// This leaves remainingTargets at the 0 written by Stats.Clear, so CheckRule holds from
		/// the start until that count is raised above 0.
		/// </summary>
		public override void Initialize(Stats stats)
		{
		}

		public override bool CheckRule(Stats stats)
		{
			return (stats.remainingTargets <= 0);
		}

		/// <summary>
		/// This rule draws nothing on the connector, and neither do DieRule or the two albino
		/// rules; the UI is left to the other rules.
		/// </summary>
		public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector)
		{
		}

		public override bool AllowsScoring()
		{
			return false;
		}

		public override bool ShowsPoints()
		{
			return false;
		}
		
		public override string GetTutorialDescription()
		{
			return string.Empty;
		}
		
		public override string GetLoseDescription()
		{
			return "OUT OF TARGETS";
		}
	}
	
	[Serializable]
	public class DieRule : Rule
	{
		public override void Initialize(Stats stats)
		{
			// This replaces the int.MaxValue set by Stats.Clear, so hp only has to drop by 1 for
			// CheckRule to hold.
			stats.hp = 1;
		}

		public override bool CheckRule(Stats stats)
		{
			return (stats.hp <= 0);
		}

		public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector)
		{
		}

		public override bool AllowsScoring()
		{
			return false;
		}

		public override bool ShowsPoints()
		{
			return false;
		}
		
		public override string GetTutorialDescription()
		{
			return "Don't get killed!";
		}
		
		public override string GetLoseDescription()
		{
			return "YOU DIED";
		}
	}
	
	[Serializable]
	public class AlbinoRule : Rule
	{
		public override void Initialize(Stats stats)
		{
			// This rule reads and resets the same albinoHit flag as RopeAlbinoRule; the two rules
			// differ only in their texts.
			stats.albinoHit = false;
		}

		public override bool CheckRule(Stats stats)
		{
			return stats.albinoHit;
		}

		public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector)
		{
		}

		public override bool AllowsScoring()
		{
			return false;
		}

		public override bool ShowsPoints()
		{
			return false;
		}
		
		public override string GetTutorialDescription()
		{
			return "Don't hit albino!";
		}
		
		public override string GetLoseDescription()
		{
			return "YOU HITTED ALBINO";
		}
	}
	
	[Serializable]
	public class RopeAlbinoRule : Rule
	{
		public override void Initialize(Stats stats)
		{
			stats.albinoHit = false;
		}

		public override bool CheckRule(Stats stats)
		{
			return stats.albinoHit;
		}

		public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector)
		{
		}

		public override bool AllowsScoring()
		{
			return false;
		}

		public override bool ShowsPoints()
		{
			return false;
		}
		
		public override string GetTutorialDescription()
		{
			return "Don't hit the rope!";
		}
		
		public override string GetLoseDescription()
		{
			return "YOU HIT THE ROPE";
		}
	}

	/// <summary>
	/// Every CheckRule override here only reads Stats, which lets RulesManager call it repeatedly,
	/// for example again in GetLoseDescription to find which lose rule fired.
	/// </summary>
	[Serializable]
	public abstract class Rule
	{
		public abstract void Initialize(Stats stats);

		public abstract bool CheckRule(Stats stats);

		public abstract void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector);

		public abstract bool AllowsScoring();

		public abstract bool ShowsPoints();

		public abstract string GetTutorialDescription();

		public abstract string GetLoseDescription();
	}

	[Serializable]
	public class OutOfTimeRule : Rule
	{
		public float time = 60f;

		public override void Initialize(Stats stats)
		{
			// RulesManager.Update then recomputes remainingTime from maxTime each frame, so 60
			// leaves 15 after 45 seconds.
			stats.maxTime = stats.remainingTime = time;
		}

		public override bool CheckRule(Stats stats)
		{
			return (stats.remainingTime <= 0);
		}

		public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector)
		{
			connector.ShowTime(stats.remainingTime);
		}

		public override bool AllowsScoring()
		{
			return false;
		}

		public override bool ShowsPoints()
		{
			return false;
		}

		public override string GetTutorialDescription()
		{
			return ("You have " + time + " seconds");
		}

		public override string GetLoseDescription()
		{
			return "OUT OF TIME";
		}
	}
}
