/*
 * Exercises the menu screens through StateMachineManager: a scene is built, screen states are set
 * or pushed, button onClick handlers are invoked, and the test inspects which State components are
 * enabled, the level grid, sounds, music, ad tags and promo requests. Two spy subclasses record
 * the LevelConfig their state was started with in one static field, which works because the
 * assembly runs tests one at a time, and the test that reads it resets it first. The last test
 * follows the Player from Awake through ActivateWith and Deactivate and checks its parts and the
 * menu background.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Common.Crosspromo;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using Example;
using Gameplay;
using Gameplay.Player;
using Gameplay.States;
using Xunit;

namespace Game.Tests
{
    public class ScreensTests : HostTest
    {
        /// <summary>
        /// Static so that spies created on the managers object can hand their config back to the
        /// test.
        /// </summary>
        public static LevelConfig started;

        // Keep the level config each state was started with.
        public class LoadScenerySpy : LoadSceneryState
        {
            public override void StartState(StartParameter p)
            {
                // The cast assumes the start parameter is the load-scenery kind; the config is
                // recorded before the base state starts.
                started = ((LoadSceneryStateStartParameter)p).levelConfig;
                base.StartState(p);
            }
        }

        public class StartLevelSpy : StartLevelState
        {
            public override void StartState(StartParameter p)
            {
                started = ((StartLevelStateStartParameter)p).levelConfig;
                base.StartState(p);
            }
        }

        /// <summary>
        /// Every test here builds a scene and steps it once before opening a screen.
        /// </summary>
        static Scene Build()
        {
            Scene scene = Scene.Build();
            Host.Step();
            return scene;
        }

        /// <summary>
        /// Looked up on each use, so it always refers to the current host's manager after the
        /// per-test reset.
        /// </summary>
        static StateMachineManager States => Manager.Get<StateMachineManager>();

        static void Open(bool tutorial)
        {
            // On the tutorial path the title is set and the tutorial pushed on top, so both run
            // together.
            if (tutorial)
            {
                States.SetState<TitleState>();
                States.PushState<TutorialState>();
            }
            else
            {
                States.SetState<ChooseLevelState>();
            }
        }

        // The running states: the enabled State components on the managers, spies under their game type.
        static string Running(Scene scene)
        {
            // Only enabled components count as running. Spies report their base type's name, so
            // expected strings use real state names, and ordinal sorting gives a stable comma
            // list.
            return string.Join(",", scene.managers.GetComponents<State>().Where(s => s.enabled)
                .Select(s => (s.GetType().Namespace == "Game.Tests" ? s.GetType().BaseType : s.GetType()).Name)
                .OrderBy(n => n, StringComparer.Ordinal));
        }

        /// <summary>
        /// Single fails if the canvas holds no grid or more than one, which would show if
        /// re-entering the screen built a second grid.
        /// </summary>
        static Transform Grid(Scene scene) => scene.canvas.GetComponentsInChildren<GridLayoutGroup>().Single().transform;

        /// <summary>
        /// A level tile has several child views with exactly one active; Single returns it and
        /// fails on none or several.
        /// </summary>
        static Transform View(Transform level) => Enumerable.Range(0, level.childCount).Select(level.GetChild).Single(v => v.gameObject.activeSelf);

        [Fact]
        public void ChooseLevel_FillsGridFromProgressPlaysSoundMusicAdAndPromo()
        {
            // With 2 levels completed, indexes 0 and 1 show the view named "1", index 2 (level 3)
            // shows "2", and every later level shows "3".
            PlayerPrefs.SetInt("lastCompletedLevel", 2);
            Scene scene = Build();
            Open(false);
            Transform grid = Grid(scene);
            Assert.Equal(Scene.LEVEL_COUNT, grid.childCount);
            for (int i = 0; i < grid.childCount; i++)
            {
                Transform view = View(grid.GetChild(i));
                Assert.Equal(i < 2 ? "1" : i == 2 ? "2" : "3", view.name);
                Assert.Equal((i + 1).ToString(), view.GetComponentInChildren<Text>().text);
                // The background sprite changes every four levels: indexes 0–3 use location1 and
                // 4–7 location2; Resources.Load returns the same asset, so Assert.Same holds.
                Assert.Same(Resources.Load<Sprite>("Icons/location" + (1 + i / 4)), view.FindChild("Background").GetComponent<Image>().sprite);
            }
            // Exactly one clip has been played so far, and it is "start".
            Assert.Equal("start", AudioSource.playedClips.Single().name);
            Assert.True(Manager.Get<MusicManager>().IsPlaying());
            // Entering the screen asks for one interstitial tagged "chooselevel" and one promo
            // icon.
            Assert.Equal(new[] { "chooselevel" }, Manager.Get<HeyzapManagerV2>().requestedTags);
            Assert.Equal(1, Manager.Get<CrosspromoManager>().iconRequests);
            // Clicking a blocked tile (level 4) leaves the screen as it is.
            foreach (Button button in View(grid.GetChild(3)).GetComponentsInChildren<Button>()) button.onClick.Invoke();
            Assert.Equal("ChooseLevelState", Running(scene));
        }

        [Theory]
        [InlineData(false, 4, "LoadSceneryState,ShopState")]
        [InlineData(true, 3, "LoadSceneryState,ShopState")]
        [InlineData(true, 8, "ChooseLevelState,ShopState,StartLevelState")]
        public void ChooseLevel_LevelClickLoadsItOrPushesLeaderboardLevelThenShop(bool loggedIn, int levelNo, string running)
        {
            Scene scene = Build();
            // The spies are added disabled, so they don't count as running until a state change
            // starts them.
            scene.managers.AddComponent<LoadScenerySpy>().enabled = false;
            scene.managers.AddComponent<StartLevelSpy>().enabled = false;
            started = null;
            // With 7 completed, levels 3, 4 and 8 can all be clicked.
            PlayerPrefs.SetInt("lastCompletedLevel", 7);
            // Per the rows, a logged-in click on level 8 pushes StartLevelState over
            // ChooseLevelState, while level 3 logged in and level 4 logged out both load scenery.
            Manager.Get<SocialPlatformManager>().social.isLoggedIn = loggedIn;
            Open(false);
            View(Grid(scene).GetChild(levelNo - 1)).GetComponent<Button>().onClick.Invoke();
            Assert.Equal(running, Running(scene));
            // Whichever spy ran must have been started with the clicked level.
            Assert.Equal(levelNo, started.levelNo);
        }

        // Tutorial is pushed over the title; its start pops back to it, choose-level's return sets it.
        [Theory]
        [InlineData(false, "start")]
        [InlineData(true, "tutorial")]
        public void Screen_ButtonsMuteUnmuteShowAchievementsAndLeaveToTitle(bool tutorial, string sound)
        {
            Scene scene = Build();
            Open(tutorial);
            Button[] buttons;
            if (tutorial)
            {
                Assert.Equal("TitleState,TutorialState", Running(scene));
                TutorialStateConnector c = scene.canvas.GetComponentInChildren<TutorialStateConnector>();
                buttons = new[] { c.soundOnOffButton, c.achievementsButton, c.startButton };
            }
            else
            {
                ChooseLevelStateConnector c = scene.canvas.GetComponentInChildren<ChooseLevelStateConnector>();
                buttons = new[] { c.soundOnOffButton, c.achievementsButton, c.returnButton };
            }
            // The tutorial path plays "tutorial" and the choose-level path plays "start", each
            // only once.
            Assert.Equal(sound, AudioSource.playedClips.Single().name);
            buttons[0].onClick.Invoke();
            // The first click mutes the listener to volume 0 and the second restores 1.
            Assert.Equal(0f, AudioListener.volume);
            buttons[0].onClick.Invoke();
            Assert.Equal(1f, AudioListener.volume);
            buttons[1].onClick.Invoke();
            // The achievements button opens the platform's achievements screen once.
            Assert.Equal(1, Social.showAchievementsUICalls);
            buttons[2].onClick.Invoke();
            // Both paths end with TitleState as the only running state.
            Assert.Equal("TitleState", Running(scene));
        }

        [Theory]
        [InlineData(false, "title", "")]
        [InlineData(true, "undefined", "undefined")]
        [InlineData(true, "chooselevel", "")]
        public void Screen_ShowsInterstitialOnlyForContextModelLists(bool tutorial, string listed, string shown)
        {
            Build();
            // The list is cleared so that only the single listed context can show an ad. Per the
            // rows, the tutorial path shows an ad tagged "undefined" only when "undefined" is
            // listed, and choose-level shows nothing when only "title" is listed.
            Manager.Get<ModelManager>().statesWithAds.Clear();
            Manager.Get<ModelManager>().statesWithAds.Add(listed);
            Open(tutorial);
            Assert.Equal(shown, string.Join(",", Manager.Get<HeyzapManagerV2>().requestedTags));
        }

        [Fact]
        public void ChooseLevel_EnteredAgainShowsEachLevelOnceAndStillLoadsIt()
        {
            Scene scene = Build();
            Open(false);
            // Each state change is followed by a step, so it settles before the next change.
            Host.Step();
            States.SetState<TitleState>();
            Host.Step();
            Open(false);
            Host.Step();
            Assert.Equal(Scene.LEVEL_COUNT, Grid(scene).childCount);
            View(Grid(scene).GetChild(0)).GetComponent<Button>().onClick.Invoke();
            // A click on level 1 still loads after re-entering, which means the rebuilt tiles are
            // wired.
            Assert.Equal("LoadSceneryState,ShopState", Running(scene));
        }

        [Fact]
        public void Player_AwakeLoadsAndCountsSessionActivationPlacesAndSwitchesParts()
        {
            // Awake reads the session number 4 from prefs and saves 5.
            PlayerPrefs.SetInt("sessionNo", 4);
            Scene scene = Build();
            Player player = scene.player;
            // Right after building, only LoadingState runs.
            Assert.Equal("LoadingState", Running(scene));
            Assert.Equal(5, PlayerPrefs.GetInt("sessionNo", 0));
            Behaviour[] parts = { player.GetComponent<PlayerInput>(), player.GetComponent<PlayerMainCamera>(),
                player.GetComponent<PlayerHitCamera>(), player.GetComponent<PlayerWeapon>(), player.GetComponent<PlayerWeaponAnimator>() };
            Assert.All(parts, p => Assert.False(p.enabled));
            Assert.False(scene.weapon.activeSelf);
            // Opens choose-level and reports whether the menu background image is enabled.
            Func<bool> background = () =>
            {
                Open(false);
                Host.Step();
                return scene.canvas.GetComponentInChildren<BackgroundController>().GetComponent<Image>().enabled;
            };
            Assert.True(background());

            Transform spawn = new GameObject("Spawn").transform;
            spawn.position = new Vector3(5f, 2f, -3f);
            spawn.rotation = Quaternion.Euler(0f, 90f, 0f);
            player.heightAboveGround = 1.5f;
            // Worked example: spawn y 2 plus heightAboveGround 1.5 gives 3.5; x, z and rotation
            // are taken from the spawn as they are.
            player.ActivateWith(spawn, 0f);
            Assert.Equal(new Vector3(5f, 3.5f, -3f), player.transform.position);
            Assert.Equal(spawn.rotation, player.transform.rotation);
            Assert.All(parts, p => Assert.True(p.enabled));
            Assert.True(scene.weapon.activeSelf);
            Assert.True(scene.weaponAnimator.GetBool("Visible"));
            // HideWeapon clears only the animator's "Visible" flag; the parts stay enabled.
            player.HideWeapon();
            Assert.False(scene.weaponAnimator.GetBool("Visible"));

            player.Deactivate();
            Assert.All(parts, p => Assert.False(p.enabled));
            Assert.False(scene.weapon.activeSelf);
            // After an activate and deactivate cycle, the background stays off when choose-level
            // opens.
            Assert.False(background());
        }
    }
}
