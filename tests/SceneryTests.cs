/*
 * Checks the scenery and small helper components on the test host: where StartLevel puts the
 * player and the weather emitter, how often Awake turns weather on over many seeds, a timed
 * destroy, a parent switch-off, survival through a scene load, and the example program's whole
 * session. Each test builds its objects directly or through Scene.Build and moves engine time
 * forward with Host.
 */
using Example;
using Common.Managers;
using Gameplay;
using Gameplay.Rules;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SceneryTests : HostTest
    {
        /// <summary>
        /// Positions pass through rotations and float math, so vectors are compared within 1e-3,
        /// and the message prints both.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
        }

        // Level 3 wraps to the first position (turned 90°, over the ground); level 2 takes the third,
        // which has no ground below and so stays where it is.
        [Theory]
        [InlineData(3, 10f, 0f, 15f, 0f)]
        [InlineData(2, 300f, 3f, 300f, 5f)]
        public void StartLevel_PutsPlayerOnGroundOfLevelPosition_WeatherOverIt(int levelNo, float x, float y, float weatherX, float weatherZ)
        {
            Scene scene = Scene.Build();
            Host.Step();
            Transform[] positions = scene.scenery.playerPositionTransforms;
            // The first position is turned 90° about y, so the weather's offset for level 3 is
            // checked along a turned forward.
            positions[0].rotation = Quaternion.Euler(0f, 90f, 0f);
            GameObject offGround = new GameObject("OffGround");
            offGround.transform.position = new Vector3(300f, 3f, 0f);
            // The third entry is a bare object at (300, 3, 0), away from the scene's ground, so
            // the player is placed at its own height there.
            scene.scenery.playerPositionTransforms = new[] { positions[0], positions[1], offGround.transform };

            scene.StartLevel(levelNo);

            // Expected height is the position's y plus heightAboveGround; both rows keep z at 0.
            Near(new Vector3(x, y + scene.player.heightAboveGround, 0f), scene.player.transform.position);
            Transform weather = scene.scenery.weatherPrefab.transform;
            // The weather sits at height 30 and 5 units ahead of the player: level 3 faces +x
            // after the 90° turn, so (10, 0) gives x 15; level 2 faces +z, so (300, 0) gives z 5.
            Near(new Vector3(weatherX, 30f, weatherZ), weather.position);
            // Tipped about its own x axis: the emitter's z turns to the sky, its y to behind the player.
            Near(Vector3.up, weather.forward);
            Near(-scene.player.transform.forward, weather.up);
        }

        // Over 100 seeds the weather comes with the chance weatherProbability.
        [Theory]
        [InlineData(0f, 0, 0)]
        [InlineData(0.3f, 18, 42)]
        [InlineData(1f, 100, 100)]
        public void Awake_ShowsWeatherWithItsProbability(float probability, int min, int max)
        {
            int shown = 0;
            for (int seed = 0; seed < 100; seed++)
            {
                // Each seed fixes Unity's Random, so the count is the same on every run.
                Random.InitState(seed);
                GameObject go = new GameObject("Scenery");
                // The object is inactive while Scenery is added, so Awake runs only at
                // SetActive(true), after the weather fields are set.
                go.SetActive(false);
                Scenery scenery = go.AddComponent<Scenery>();
                scenery.weatherPrefab = new GameObject("Weather");
                scenery.weatherPrefab.SetActive(false);
                scenery.useWeatherSystem = true;
                scenery.weatherProbability = probability;
                go.SetActive(true);
                // The prefab started inactive, so activeSelf is true only when Awake chose to show
                // the weather.
                if (scenery.weatherPrefab.activeSelf) shown++;
            }
            // The probability 0.3 over 100 seeds allows 18 to 42 shows, 30 ± 12.
            Assert.InRange(shown, min, max);
        }

        [Fact]
        public void KillGameObject_DestroysItsObjectAfterTheTime()
        {
            GameObject go = new GameObject("Particles");
            go.AddComponent<KillGameObject>().Init(2f);
            // At 1.9 s of the 2 s lifetime the object still exists; the next 0.2 s passes the
            // limit.
            Host.Run(1.9f);
            Assert.True(go != null);
            Host.Run(0.2f);
            // Unity's overloaded == reports a destroyed object as null.
            Assert.True(go == null);
        }

        [Fact]
        public void EnableGameObject_ActivateObject_SwitchesParentOff()
        {
            GameObject parent = new GameObject("Panel");
            GameObject child = new GameObject("Button");
            child.transform.SetParent(parent.transform);
            // Calling activateObject on the child switches its parent off, so the child falls
            // inactive in the hierarchy.
            child.AddComponent<EnableGameObject>().activateObject();
            Assert.False(parent.activeSelf);
            Assert.False(child.activeInHierarchy);
        }

        [Fact]
        public void DontDestroyOnLoad_KeepsItsObjectThroughLoadScene()
        {
            GameObject kept = new GameObject("Kept");
            kept.AddComponent<DontDestroyOnLoad>();
            GameObject other = new GameObject("Other");
            // Only the object carrying DontDestroyOnLoad is expected to outlive the load, checked
            // after one more step.
            Host.LoadScene();
            Host.Step();
            Assert.True(kept != null);
            Assert.True(other == null);
        }

        // The start: the example session wins level 1 with one arrow.
        [Fact]
        public void ExampleSession_WinsLevelOneWithOneShot()
        {
            // Main returns 0 when the session ends as expected; the stats are then read from the
            // RulesManager the session leaves behind.
            Assert.Equal(0, Example.Program.Main());
            Stats stats = Manager.Get<RulesManager>().stats;
            Assert.Equal(1, stats.kills);
            // Exactly one arrow was used from the full quiver.
            Assert.Equal(stats.maxAmmo - 1, stats.remainingAmmo);
            Assert.True(stats.points > 0);
        }
    }
}
