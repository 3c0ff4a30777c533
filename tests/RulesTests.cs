/*
 * Drives RulesManager through a built Scene in two ways: one test sets the scene's own win and
 * lose rules and starts level 1, then advances engine time and edits stats, while the other builds
 * a single rule of one type and installs it with InitializeWithRules. Both read back the win and
 * lose checks, the lose text and the texts the gameplay connector shows.
 */
using System.Collections.Generic;
using Common.Managers;
using Example;
using Gameplay.Rules;
using Gameplay.States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RulesTests : HostTest
    {
        [Fact]
        public void LevelRulesShowTimeRunDownAndEnd()
        {
            Scene scene = Scene.Build();
            // The engine is stepped once after building, before any rule or level is configured.
            Host.Step();
            scene.winRule.ruleType = SerializedLevelWinRule.WinRuleType.TARGET_POINTS;
            scene.winRule.pointsRule.targetPoints = 15;
            scene.loseRule.ruleType = SerializedLevelLoseRule.LoseRuleType.OUT_OF_TIME;
            scene.loseRule.outOfTimeRule.time = 90f;
            scene.StartLevel(1);
            RulesManager rules = Manager.Get<RulesManager>();
            // Worked example: a 90 s limit minus 30.5 s of run time leaves 59.5 s, which is shown
            // as "00:59", so the shown time drops the part second.
            Host.Run(30.5f);
            rules.ApplyRulesToGameplayConnector(scene.gameplayConnector);
            Assert.Equal("00:59", scene.gameplayConnector.timeText.text);
            Assert.False(rules.CheckWinRules() || rules.CheckLoseRules());
            Assert.Equal("", rules.GetLoseDescription());
            // Setting points straight to the target of 15 meets the TARGET_POINTS rule without any
            // shot.
            rules.stats.points = 15;
            Assert.True(rules.CheckWinRules());
            // Another 60 s brings the total to 90.5 s, past the 90 s limit.
            Host.Run(60f);
            Assert.True(rules.CheckLoseRules());
            Assert.Equal("OUT OF TIME", rules.GetLoseDescription());
        }

        // Each rule by type (99: fallback): its check before and after its stat changes, the texts
        // shown (points|kills|ammo|time), its lose text; an empty list never wins.
        [Theory]
        [InlineData(true, 0, "points", 1, "1/1|||", "")]
        [InlineData(true, 1, "kills", 3, "|3/3||", "")]
        [InlineData(true, 2, "remainingTime", 0f, "|||00:00", "")]
        [InlineData(true, 3, "kills", 1, "|1/1||", "")]
        [InlineData(true, 99, "remainingTime", 0f, "|||00:00", "")]
        [InlineData(false, 0, "remainingTime", 0f, "|||00:00", "OUT OF TIME")]
        [InlineData(false, 1, "remainingAmmo", 0, "||0/5|", "OUT OF AMMO")]
        [InlineData(false, 2, "hp", 0, "|||", "YOU DIED")]
        [InlineData(false, 3, "albinoHit", true, "|||", "YOU HITTED ALBINO")]
        [InlineData(false, 4, "albinoHit", true, "|||", "YOU HIT THE ROPE")]
        [InlineData(false, 99, "hp", 0, "|||", "YOU DIED")]
        public void RuleChecksItsStat(bool win, int type, string stat, object value, string shown, string loseText)
        {
            Scene scene = Scene.Build();
            Host.Step();
            RulesManager rules = Manager.Get<RulesManager>();
            // Every win rule is built with a kill target of 3, which the kills row shows as "3/3".
            // The int cast lets type 99 reach the fallback branch of GetRule.
            Rule rule = win
                ? new SerializedLevelWinRule { ruleType = (SerializedLevelWinRule.WinRuleType)type, killsRule = { targetKills = 3 } }.GetRule()
                : new SerializedLevelLoseRule { ruleType = (SerializedLevelLoseRule.LoseRuleType)type }.GetRule();
            List<Rule> none = new List<Rule>(), one = new List<Rule> { rule };
            rules.InitializeWithRules(win ? one : none, win ? none : one);
            Assert.False(rules.CheckWinRules() || rules.CheckLoseRules());
            // Reflection sets the public Stats field named by the stat argument, so the boxed
            // value must match that field's type (remainingTime takes a float, hp an int), or
            // SetValue throws.
            typeof(Stats).GetField(stat).SetValue(rules.stats, value);
            Assert.Equal(win, rules.CheckWinRules());
            Assert.Equal(!win, rules.CheckLoseRules());
            Assert.Equal(loseText, rules.GetLoseDescription());
            GameplayStateConnector c = scene.gameplayConnector;
            rules.ApplyRulesToGameplayConnector(c);
            // Joined in the points|kills|ammo|time order used by the shown column of the data
            // rows.
            Assert.Equal(shown, string.Join("|", c.pointsText.text, c.killsText.text, c.ammoText.text, c.timeText.text));
            // Only the points win rule, type 0, reports that points are shown.
            Assert.Equal(win && type == 0, rules.ShowsPoints());
        }
    }
}
