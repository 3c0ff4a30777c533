/*
 * Covers the services around gameplay: achievements from sequences of events, leaderboard ids and
 * the conversion between time and score, ad context ids and the results passed by the Heyzap
 * waterfall step, the sound tables and animation-event sounds, copying RenderSettings across a
 * host reset, and game-event listeners. Most tests add the component they need to a bare
 * GameObject and read the outcome from fields the managers expose, such as progress, requestedTags
 * and playedClips.
 */
using System;
using System.Linq;
using Common.Managers;
using Common.Managers.States;
using Common.Utils.GameEvents;
using Common.Waterfall;
using Example;
using Gameplay;
using Gameplay.Audio;
using Gameplay.Rules;
using Gameplay.States;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

namespace Game.Tests
{
    public class ServicesTests : HostTest
    {
        // h<points> hit, m miss, w/f<level> level won/failed, t<s> time left, n new session.
        // 8 levels: thresholds 1, 8/3 = 2, 4, 8.
        [Theory]
        [InlineData("h10 h10", "TWO_MAX_POINTS_IN_ONE_SESSION")]
        [InlineData("h10 m h10 h5 h10", "")]
        [InlineData("h10 n h10", "")]
        [InlineData("m m f2", "ONLY_MISSES_IN_ONE_SESSION")]
        [InlineData("h5 n m f3", "ONLY_MISSES_IN_ONE_SESSION")]
        [InlineData("h5 f1", "")]
        [InlineData("h5 w1", "FINISHED_FIRST_LEVEL")]
        [InlineData("h5 w2", "FINISHED_THIRD_LEVELS")]
        [InlineData("h5 w4", "FINISHED_HALF_LEVELS")]
        [InlineData("h5 w8", "FINISHED_ALL_LEVELS")]
        [InlineData("h5 t1 w3", "LAST_SECOND_SUCCESS")]
        [InlineData("h5 t2 w3", "")]
        public void AchievementsReportedForSession(string session, string expected)
        {
            // Starting level 1 provides the RulesManager whose remainingTime the 't' token sets.
            Scene scene = Scene.Build();
            Host.Step();
            scene.StartLevel(1);
            AchievementsManager achievements = Manager.Get<AchievementsManager>();
            foreach (string e in session.Split(' '))
            {
                // The first character picks the event and the rest is its number; for 'm' and 'n'
                // the rest is empty and unused.
                string arg = e.Substring(1);
                switch (e[0])
                {
                    case 'h': achievements.NotifyHit(int.Parse(arg)); break;
                    case 'm': achievements.NotifyMiss(); break;
                    case 'n': achievements.NotifyNewSession(); break;
                    case 't': Manager.Get<RulesManager>().stats.remainingTime = int.Parse(arg); break;
                    // Any other letter finishes a level, and only 'w' marks it won. Per the rows,
                    // a level won with 1 s left gives LAST_SECOND_SUCCESS and 2 s does not, and
                    // levels 1, 2, 4 and 8 of 8 reach the first, third, half and all marks.
                    default: achievements.NotifyLevelFinished(int.Parse(arg), e[0] == 'w'); break;
                }
            }
            var progress = Manager.Get<SocialPlatformManager>().social.progress;
            // Per the rows, TWO_MAX needs two 10-point hits back to back in one session, since a
            // miss, another hit or 'n' between them prevents it. Each reported id is prefixed
            // "ACHIEVEMENT_ID_" and set to 100.
            Assert.Equal(expected == "" ? new string[0] : new[] { "ACHIEVEMENT_ID_" + expected }, progress.Keys);
            Assert.All(progress.Values, v => Assert.Equal(100.0, v));
        }

        [Fact]
        public void RankingsForLoggedInFourthLevels()
        {
            // Rankings are off while logged out, even for level 8, and when logged in they are off
            // for levels that are not multiples of 4, such as 6.
            SocialPlatformManager platform = new GameObject().AddComponent<SocialPlatformManager>();
            Assert.False(RankingsIdentifiers.RankingsEnabledForLevelNo(8));
            platform.social.isLoggedIn = true;
            Assert.False(RankingsIdentifiers.RankingsEnabledForLevelNo(6));
            for (int levelNo = 4; levelNo <= 80; levelNo += 4)
            {
                Assert.True(RankingsIdentifiers.RankingsEnabledForLevelNo(levelNo));
                Assert.Equal("LEADERBOARD_ID_LEVEL_" + levelNo, RankingsIdentifiers.RankingIdForLevelNo(levelNo));
            }
            // Ids repeat after 80: level 84 maps to the id of level 4.
            Assert.Equal("LEADERBOARD_ID_LEVEL_4", RankingsIdentifiers.RankingIdForLevelNo(84));
        }

        [Theory]
        [InlineData(12.3456f, 12345, 12.345f, "00:12")]
        [InlineData(125.75f, 125750, 125.75f, "02:05")]
        public void RankingTimesAndScores(float time, long score, float back, string text)
        {
            // Worked example: 12.3456 s times 1000 is 12345.6, cut to 12345, which turns back into
            // 12.345 s and shows as "00:12"; 125.75 s gives 125750 and shows as "02:05".
            Assert.Equal(score, RankingsHelper.TimeToScore(time));
            Assert.Equal(back, RankingsHelper.ScoreToTime(score));
            Assert.Equal(text, RankingsHelper.FormatTime(time));
        }

        [Theory]
        [InlineData(typeof(ChooseLevelState), "chooselevel")]
        [InlineData(typeof(DisplayRulesState), "displayrules")]
        [InlineData(typeof(FailureState), "failure")]
        [InlineData(typeof(GameplayState), "gameplay")]
        [InlineData(typeof(PauseState), "pause")]
        [InlineData(typeof(SuccessState), "success")]
        [InlineData(typeof(TitleState), "title")]
        [InlineData(typeof(LoadingState), "undefined")]
        public void AdsContextIdForState(Type state, string id)
        {
            // AddComponent(Type) returns a Component, which is cast to State; LoadingState has no
            // id of its own and maps to "undefined".
            Assert.Equal(id, AdsContext.StateToStringId((State)new GameObject().AddComponent(state)));
        }

        // Mode 1: interstitials for rewarded. Interstitial 0 failed, 1 completed; rewarded 0 failed,
        // 1/2 watched to the end or not. Log: F failed, W/N watched or not, B banner up.
        [Theory]
        [InlineData(0, 'i', 0, 1, "F")]
        [InlineData(0, 'i', 1, 0, "")]
        [InlineData(0, 'r', 1, 0, "F")]
        [InlineData(0, 'r', 0, 1, "W")]
        [InlineData(0, 'r', 0, 2, "N")]
        [InlineData(1, 'r', 0, 1, "F")]
        [InlineData(1, 'r', 1, 0, "W")]
        [InlineData(0, 'b', 1, 1, "F")]
        [InlineData(0, 'B', 0, 0, "B")]
        public void AdStepPassesResults(int mode, char call, int interstitial, int rewarded, string expected)
        {
            // The manager is given results in advance, and the step passes them to the callbacks.
            HeyzapManagerV2 heyzap = new GameObject().AddComponent<HeyzapManagerV2>();
            heyzap.interstitialResult = (HeyzapManagerV2.InterstitialAdCallbackType)interstitial;
            heyzap.rewardedResult = (HeyzapManagerV2.RewardedAdCallbackType)rewarded;
            // The banner succeeds only for 'B'; 'b' makes it fail.
            heyzap.bannerResult = (HeyzapManagerV2.BannerAdCallbackType)(call == 'B' ? 1 : 0);
            string log = "";
            // Per the rows, in mode 1 a rewarded call follows the interstitial result: 1 reports
            // watched and 0 reports failure. In mode 0 a completed interstitial calls nothing.
            IAdWaterfallStep step = new HeyzappAdWaterfallStep((HeyzappAdWaterfallStep.Mode)mode);
            if (call == 'i') step.ShowInterstitialAd("tag", () => log += "F");
            if (call == 'r') step.ShowRewardedAd("tag", watched => log += watched ? "W" : "N", () => log += "F");
            if (call == 'b' || call == 'B') step.ShowBanner("tag", () => log += "F");
            Assert.Equal(expected, log + (heyzap.bannerVisible ? "B" : ""));
            // Only interstitial and rewarded calls record their tag; banners record none.
            Assert.Equal(call == 'i' || call == 'r' ? new[] { "tag" } : new string[0], heyzap.requestedTags);
        }

        [Fact]
        public void SoundsFromEnumTableAndAnimEvents()
        {
            Scene.Build();
            Host.Step();
            // The scene's ClipsManager maps HIT_WOOD to a clip of the same name.
            Assert.Equal("HIT_WOOD", Manager.Get<ClipsManager>().GetClipFor(GameSound.HIT_WOOD).name);
            AudioClip kept = new AudioClip();
            EnumToClip fresh = new GameObject().AddComponent<EnumToClip>();
            fresh.pairs.Add(new EnumToClip.NameAndClip { name = "old", clip = kept });
            // The new table has one pair named "old", so both an out-of-range value and
            // WEAPON_UNAIM give null.
            Assert.Null(fresh.GetValueFor((GameSound)(-1)) ?? fresh.GetValueFor(GameSound.WEAPON_UNAIM));
            // UpdateEnum rebuilds the pairs as one per GameSound name in enum order. The clip from
            // the old first pair is then found under WEAPON_AIM, and other sounds have none.
            fresh.UpdateEnum();
            Assert.Equal(Enum.GetNames(typeof(GameSound)), fresh.pairs.Select(p => p.name));
            Assert.Same(kept, fresh.GetValueFor(GameSound.WEAPON_AIM));
            Assert.Null(fresh.GetValueFor(GameSound.BUTTON_CLICK));
            AnimationSoundPlayer player = fresh.gameObject.AddComponent<AnimationSoundPlayer>();
            // Only an AudioClip parameter is played: a Sprite or no object plays nothing, so
            // playedClips ends with kept alone.
            player.Play(new AnimationEvent { objectReferenceParameter = new Sprite() });
            player.Play(new AnimationEvent());
            player.Play(new AnimationEvent { objectReferenceParameter = kept });
            Assert.Equal(new[] { kept }, AudioSource.playedClips);
        }

        [Fact]
        public void RenderSettingsSurviveAChangeOfScene()
        {
            // Each static RenderSettings property gets a value by type that differs with its
            // index: floats i+0.5, ints i+2, bools true, a Color whose red depends on i, an enum's
            // second value, a SphericalHarmonicsL2 with coefficient [1,2] = i, and any other type
            // a default instance.
            var props = typeof(RenderSettings).GetProperties();
            object[] values = new object[props.Length];
            for (int i = 0; i < props.Length; i++)
            {
                Type t = props[i].PropertyType;
                SphericalHarmonicsL2 sh = new SphericalHarmonicsL2();
                sh[1, 2] = i;
                values[i] = t == typeof(float) ? i + 0.5f : t == typeof(int) ? i + 2 : t == typeof(bool) ? true
                    : t == typeof(Color) ? new Color(i / 30f, 0.7f, 0.2f, 1f) : t.IsEnum ? Enum.GetValues(t).GetValue(1)
                    : t == sh.GetType() ? sh : Activator.CreateInstance(t);
                props[i].SetValue(null, values[i]);
            }
            // The copy is taken before Host.Reset and written back after it, so the comparison
            // checks what the copy restored.
            CopyPastableRenderSettings copy = CopyPastableRenderSettings.LoadFromActiveScene();
            Host.Reset();
            copy.SaveToActiveScene();
            Assert.Equal(values, props.Select(p => p.GetValue(null)));
        }

        [Fact]
        public void GameEventsReachListenersUntilRemoved()
        {
            string got = "";
            GameEvent ev = new GameEvent();
            // Each listener appends its letter only when it receives the same event instance, and
            // "?" otherwise.
            GameEventsManager.OnGameEvent a = e => got += e == ev ? "a" : "?", b = e => got += e == ev ? "b" : "?";
            GameEventsManager.listeners += a;
            GameEventsManager.listeners += b;
            GameEventsManager.Propagate(ev);
            GameEventsManager.listeners -= a;
            GameEventsManager.Propagate(ev);
            GameEventsManager.listeners -= b;
            GameEventsManager.Propagate(ev);
            // The first Propagate reaches a then b in subscription order ("ab"), the second
            // reaches only b, and the third reaches nobody.
            Assert.Equal("abb", got);
        }
    }
}
