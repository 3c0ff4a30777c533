/*
 * Holds the active level's win and lose rules and the Stats they share. InitializeWithRules clears
 * Stats, lets every rule seed it, and records the scoring and points flags. Update then counts
 * time down each frame, and callers poll CheckWinRules and CheckLoseRules, each of which returns
 * true as soon as any rule in its list holds.
 */
using System.Collections.Generic;

using UnityEngine;

using Gameplay.States;
using Common.Managers;

namespace Gameplay.Rules
{
	public class Stats
	{
		public float maxTime;
		
		public float remainingTime;
		
		public int   remainingAmmo;
		
		public int   maxAmmo;
		
		public int points;
		
		public int targetPoints;
		
		public int kills;
		
		public int targetKills;
		
		public int hp;
		
		public int remainingTargets;
		
		public bool albinoHit;
		
		public float passedTime
		{
			get { return maxTime - remainingTime; }
		}
		
		public void Clear()
		{
			// These defaults keep rules for absent features from holding: targets, ammo, time and
			// hp start at their maximum values, while points and kills start at 0.
			maxTime = remainingTime = float.MaxValue;
			remainingAmmo = maxAmmo = int.MaxValue;
			points = 0;
			targetPoints = int.MaxValue;
			kills = 0;
			targetKills = int.MaxValue;
			hp = int.MaxValue;
			remainingTargets = 0;
			albinoHit = false;
		}
	}
	
	public class RulesManager : Manager
	{
		private List<Rule> winRules;
		
		private List<Rule> loseRules;
		
		private bool scoreRules = false;
		
		private bool showsPoints = false;
		
		private float initTime;
		
		public Stats stats
		{
			get; private set;
		}
		
		public override void Init()
		{
			Clear();
		}
		
		public void InitializeWithRules(List<Rule> win, List<Rule> lose)
		{
			winRules = win;
			loseRules = lose;
			
			scoreRules = false;
			showsPoints = false;
			
			// This must come before the rule loops, because each rule overwrites only its own
			// fields on top of these defaults.
			stats.Clear();
			
			foreach (Rule rule in winRules)
			{
				rule.Initialize(stats);
				if (rule.AllowsScoring()) scoreRules = true;
				if (rule.ShowsPoints()) showsPoints = true;
			}
			
			foreach (Rule rule in loseRules)
			{
				rule.Initialize(stats);
				if (rule.AllowsScoring()) scoreRules = true;
				if (rule.ShowsPoints()) showsPoints = true;
			}
			
			// This is the baseline for Update, which computes remainingTime = maxTime - (Time.time
			// - initTime). For example, maxTime 60, a start at 10 s and a current time of 25 s
			// give 45.
			initTime = Time.time;
		}
		
		public void Clear()
		{
			// Stats is replaced rather than reset, so a reference taken earlier keeps the old
			// values.
			stats = new Stats();
			winRules = new List<Rule>();
			loseRules = new List<Rule>();
		}
		
		void Update()
		{
			stats.remainingTime = stats.maxTime - (Time.time - initTime);
		}
		
		public bool CheckWinRules()
		{
			foreach (Rule rule in winRules)
			{
				if (rule.CheckRule(stats)) return true;
			}
			
			return false;
		}
		
		public bool CheckLoseRules()
		{
			foreach (Rule rule in loseRules)
			{
				if (rule.CheckRule(stats)) return true;
			}
			
			return false;
		}
		
		public bool HasScoreRules()
		{
			return scoreRules;
		}
		
		public void ApplyRulesToGameplayConnector(GameplayStateConnector connector)
		{
			foreach (Rule rule in winRules)
			{
				rule.ApplyStatsToConnector(stats, connector);
			}
			
			foreach (Rule rule in loseRules)
			{
				rule.ApplyStatsToConnector(stats, connector);
			}
		}
		
		public bool ShowsPoints()
		{
			return showsPoints;
		}
		
		public string GetLoseDescription()
		{
			foreach (Rule rule in loseRules)
			{
				if (rule.CheckRule(stats)) return rule.GetLoseDescription();
			}
			
			return string.Empty;
		}
	}
}
