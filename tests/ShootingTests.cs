/*
 * Plays the bow through simulated mouse and key input: a level is started on a built scene, the
 * mouse button is pressed to draw and released to shoot, and the engine is stepped until the arrow
 * sticks. Tests check when a shot happens, ammo and arrow counts, the camera's field of view, the
 * arrow's flight, points and kills on the enemy, hit sounds by tag, and the hit close-up camera.
 * Every test calls Start first, because the helpers read the scene field it sets.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Managers;
using Example;
using Gameplay;
using Gameplay.Enemies;
using Gameplay.Player;
using Gameplay.Rules;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using UObject = UnityEngine.Object;

namespace Game.Tests
{
    public class ShootingTests : HostTest
    {
        /// <summary>
        /// Set by Start and read by the helpers.
        /// </summary>
        Scene scene;

        PlayerWeaponAnimator Bow => scene.player.GetComponent<PlayerWeaponAnimator>();
        PlayerHitCamera HitCamera => scene.player.GetComponent<PlayerHitCamera>();
        static Stats Stats => Manager.Get<RulesManager>().stats;
        /// <summary>
        /// Counts every Arrow in the scene, those in flight and those already stuck.
        /// </summary>
        static int Arrows => UObject.FindObjectsOfType<Arrow>().Length;

        /// <summary>
        /// hp sets the enemy prefab's max hp before the level spawns it, and pointsRule switches
        /// the win rule to TARGET_POINTS. The engine is stepped once after the start.
        /// </summary>
        void Start(bool pointsRule = false, uint hp = 1)
        {
            scene = Scene.Build();
            Host.Step();
            scene.enemyPrefab.maxHp = hp;
            if (pointsRule) scene.winRule.ruleType = SerializedLevelWinRule.WinRuleType.TARGET_POINTS;
            scene.StartLevel(1);
            Host.Step();
        }

        static void Press(float x)
        {
            // y stays at 300 and x decides whether the press is inside the allowed touch range;
            // per the rows, x 40 is outside it.
            Input.mousePosition = new Vector3(x, 300f, 0f);
            Input.SetMouseButton(0, true);
        }

        bool Draw()
        {
            Press(400f);
            // Steps at most 100 frames until the bow is ready, so a bow that never gets ready
            // fails the check instead of looping forever.
            for (int i = 0; i < 100 && !Bow.ReadyToShoot(); i++) Host.Step();
            return Bow.ReadyToShoot();
        }

        // Releases and returns the arrow in flight (a child of ShootingManager until it sticks).
        Arrow Release()
        {
            Input.SetMouseButton(0, false);
            Host.Step();
            return scene.managers.GetComponentInChildren<Arrow>();
        }

        Arrow Land(Arrow arrow)
        {
            // Steps until the arrow leaves the managers' hierarchy, at most 200 frames, and
            // returns the arrow either way.
            for (int i = 0; i < 200 && arrow.transform.parent == scene.managers.transform; i++) Host.Step();
            return arrow;
        }

        /// <summary>
        /// A kills rule that also allows scoring; used as the win rule to put the level under score
        /// rules.
        /// </summary>
        class ScoreRule : TargetKillsRule
        {
            public override bool AllowsScoring() { return true; }
        }

        [Fact]
        public void OldMode_DrawDragRelease_ShootsOneArrowWithinBoundsAndIsReadyAgain()
        {
            Start();
            Assert.True(Draw());
            // Dragging from x 400 to 700 turns the weapon to about 30° within 1 s; DeltaAngle
            // gives the signed angle, so 29–30.01 holds.
            Input.mousePosition = new Vector3(700f, 300f, 0f);
            Host.Run(1f);
            Assert.InRange(Mathf.DeltaAngle(0f, scene.weapon.transform.localEulerAngles.y), 29f, 30.01f);
            Release();
            Assert.Equal(1, Arrows);
            // The level starts with 3 arrows, so one shot leaves 2.
            Assert.Equal(2, Stats.remainingAmmo);
            // Half a second passes before the second draw.
            Host.Run(0.5f);
            Assert.True(Draw());
            Release();
            Assert.Equal(2, Arrows);
            Assert.Equal(1, Stats.remainingAmmo);
        }

        [Theory]
        [InlineData(400f, 0.2f, 3, 0)] // released before full draw
        [InlineData(40f, 1f, 3, 0)]    // pressed outside touchStartMin/Max
        [InlineData(400f, 1f, 0, 0)]   // no ammo
        [InlineData(400f, 5.5f, 3, 1)] // held past the shake curve's last key: released by itself
        public void OldMode_ShootsOnlyAtFullDrawWithAmmo(float x, float hold, int ammo, int arrows)
        {
            Start();
            Stats.remainingAmmo = ammo;
            Press(x);
            Host.Run(hold);
            // The count is checked before release: only the 5.5 s hold fires on its own, and the
            // release that follows adds no second arrow.
            Assert.Equal(arrows, Arrows);
            Release();
            Assert.Equal(arrows, Arrows);
            Assert.Equal(ammo - arrows, Stats.remainingAmmo);
        }

        [Fact]
        public void NewMode_ShootButtonAimsThenShootsAtFullDraw()
        {
            Start();
            // Alpha2 switches to the new mode, in which press, hold and release shoot nothing;
            // only the shoot button fires.
            Input.SetKey(KeyCode.Alpha2, true);
            Host.Step();
            Press(400f);
            Host.Run(1f);
            Release();
            Button shoot = scene.player.GetComponent<PlayerInput>().shootButton;
            // The first click starts the aim and draw.
            shoot.onClick.Invoke();
            Host.Run(0.1f);
            shoot.onClick.Invoke(); // still drawing: no shot
            Host.Run(1f);
            Assert.Equal(0, Arrows);
            shoot.onClick.Invoke();
            Host.Step();
            Assert.Equal(1, Arrows);
            Assert.Equal(2, Stats.remainingAmmo);
        }

        [Fact]
        public void Camera_FovEasesToZoomWhileAimingAndBackAfter()
        {
            Start();
            GlobalConfig config = GlobalConfig.get;
            Camera camera = scene.mainCamera;
            Press(400f);
            Host.Run(0.2f);
            // After 0.2 s the field of view lies strictly between zoom and main, with a 1° margin.
            // After 0.8 s in all it equals zoom to 2 decimals.
            Assert.InRange(camera.fieldOfView, config.cameraFovZoom + 1f, config.cameraFovMain - 1f);
            Host.Run(0.6f);
            Assert.Equal(config.cameraFovZoom, camera.fieldOfView, 2);
            Release();
            Host.Run(0.1f);
            // Releasing eases back the same way and reaches main within another 0.4 s.
            Assert.InRange(camera.fieldOfView, config.cameraFovZoom + 1f, config.cameraFovMain - 1f);
            Host.Run(0.4f);
            Assert.Equal(config.cameraFovMain, camera.fieldOfView, 2);
        }

        [Fact]
        public void Arrow_FallsAndDriftsWithTheWind()
        {
            Start();
            // The player is placed again at level 1's position, with 10 as ActivateWith's second
            // argument, before the draw.
            scene.player.ActivateWith(scene.scenery.GetPlayerPositionTransformForLevelNo(1), 10f);
            float launchY = scene.player.GetComponent<PlayerWeapon>().arrowSpawnTransform.position.y;
            Assert.True(Draw());
            Vector3 hit = Land(Release()).transform.position;
            Assert.InRange(hit.x, 0.3f, 1f);
            // The arrow must land at least 0.3 below its launch height and with x between 0.3 and
            // 1.
            Assert.InRange(hit.y, 0f, launchY - 0.3f);
            Assert.Equal(1, Stats.kills);
        }

        [Fact]
        public void TargetHit_ScoresByCentreCountsTheKillOnceShowsPointsAndCloseUp()
        {
            // With hp 2 and the points rule, the first hit scores but does not kill.
            Start(true, 2);
            Assert.True(Draw());
            Arrow arrow = Land(Release());
            Assert.Equal("Body", arrow.transform.parent.name);
            int points = Stats.points;
            // A straight shot strikes the centre and earns bestTargetPoints.
            Assert.Equal(GlobalConfig.get.bestTargetPoints, points);
            Assert.Equal(0, Stats.kills);
            KillGameObject particles = UObject.FindObjectOfType<KillGameObject>();
            // Particles appear at the hit point and are destroyed 2 s later, checked at 1.9 s and
            // 2.1 s.
            Assert.True(Vector3.Distance(arrow.transform.position, particles.transform.position) < 0.01f);
            // The points popup is the Text whose parent is named "Points(Clone)".
            Assert.Equal(points.ToString(), UObject.FindObjectsOfType<Text>().Single(t => t.transform.parent.name == "Points(Clone)").text);
            Assert.True(HitCamera.runHitAnimator.GetBool("Visible"));
            Assert.Equal(points.ToString(), HitCamera.runHitText.text);
            Host.Run(1.9f);
            Assert.False(particles == null);
            Host.Run(0.2f);
            Assert.True(particles == null);
            Assert.True(Draw());
            Land(Release());
            Assert.Equal(1, Stats.kills);
            // The second centre hit kills the hp 2 enemy and doubles the points; two max hits in a
            // row report TWO_MAX_POINTS_IN_ONE_SESSION.
            Assert.Equal(2 * points, Stats.points);
            Assert.Equal(100.0, Manager.Get<SocialPlatformManager>().social.progress["ACHIEVEMENT_ID_TWO_MAX_POINTS_IN_ONE_SESSION"]);
        }

        [Theory]
        [InlineData("Water", true, "HIT_WATER")]
        [InlineData("Stone", true, "HIT_STONE")]
        [InlineData("Wood", true, "HIT_WOOD")]
        [InlineData("Flesh", true, "HIT_FLESH")]
        [InlineData("Untagged", true, "HIT_DIRT")]
        [InlineData("Water", false, "HIT_WATER")] // scenery: a miss
        public void Hit_SoundFollowsTag_SceneryIsAMiss(string tag, bool onTarget, string clip)
        {
            Start(true);
            Enemy enemy = UObject.FindObjectOfType<Enemy>();
            // The Body's tag picks the clip for a hit on the target, and a miss is tagged on the
            // ground; Untagged plays HIT_DIRT.
            if (onTarget) enemy.transform.FindChild("Body").tag = tag;
            else
            {
                // The enemy is switched off, so the arrow lands on the ground.
                enemy.gameObject.SetActive(false);
                scene.scenery.transform.FindChild("Ground").tag = tag;
            }
            Assert.True(Draw());
            Arrow arrow = Land(Release());
            Assert.Equal(clip, AudioSource.playedClips.Last().name);
            Assert.Equal(onTarget ? 1 : 0, Stats.kills);
            Assert.Equal(onTarget, Stats.points > 0);
            Assert.Equal(onTarget, UObject.FindObjectOfType<KillGameObject>() != null);
            Assert.True(HitCamera.runHitAnimator.GetBool("Visible"));
            // The close-up shows for misses too, but its points text only for hits on the target.
            Assert.Equal(onTarget, HitCamera.runHitTextContainer.activeSelf);
        }

        [Theory]
        [InlineData(0, true)]  // ends after runHitCameraMaxDuration
        [InlineData(1, true)]  // ends on a click
        [InlineData(2, false)] // skipped under score rules
        [InlineData(3, false)] // skipped when the player is touching again as the arrow lands
        public void HitCloseUp_EndsByTimeOrClick_SkippedUnderScoreRulesOrTouching(int mode, bool shown)
        {
            Start();
            // The enemy is switched off in every mode, so the arrow always lands on scenery.
            UObject.FindObjectOfType<Enemy>().gameObject.SetActive(false);
            if (mode == 2)
            {
                // ScoreRule becomes the win rule, and the level's own lose rule is kept.
                Manager.Get<RulesManager>().InitializeWithRules(new List<Rule> { new ScoreRule() }, new List<Rule> { scene.loseRule.GetRule() });
            }
            Assert.True(Draw());
            Arrow arrow = Release();
            if (mode == 3)
            {
                // The player presses again 0.4 s into the flight and holds while the arrow lands.
                Host.Run(0.4f);
                Press(400f);
            }
            Land(arrow);
            Animator closeUp = HitCamera.runHitAnimator;
            // When shown, the close-up is placed at the stuck arrow.
            Assert.Equal(shown, Vector3.Distance(closeUp.transform.position, arrow.transform.position) < 0.01f);
            Assert.Equal(shown, closeUp.GetBool("Visible"));
            if (!shown) return;
            if (mode == 1)
            {
                Press(400f);
                Host.Step();
            }
            else Host.Run(GlobalConfig.get.runHitCameraMaxDuration - 0.1f);
            Assert.Equal(mode == 0, closeUp.GetBool("Visible"));
            Host.Run(0.2f);
            Assert.False(closeUp.GetBool("Visible"));
        }

        [Fact]
        public void Points_WithCameraTurned45_HitBesideCentreScoresLess()
        {
            Start();
            Enemy enemy = UObject.FindObjectOfType<Enemy>();
            Transform camera = scene.mainCamera.transform;
            // With the camera turned 45° about y, a point 0.5 to the camera's right of the best
            // target scores from 0 up to one less than the centre.
            camera.rotation = Quaternion.Euler(0f, 45f, 0f);
            Vector3 centre = enemy.bestTargetTransform.position;
            int inCentre = enemy.GetPointsForHitIn(centre);
            Assert.InRange(enemy.GetPointsForHitIn(centre + camera.right * 0.5f), 0, inCentre - 1);
        }
    }
}
