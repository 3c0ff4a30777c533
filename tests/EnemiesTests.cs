/*
 * Tests the game's enemies against the stubbed Unity host. Each test gets a fresh scene, changes
 * the prefabs or configurations it needs, and advances the host with Step or Run. It then checks
 * positions, animator parameters, destruction and the rules manager's remaining-target count. The
 * helpers build movement prefabs under scene.prefabs and spawn enemies from them under a parent
 * placed off the origin, so the assertions check where movements put enemies in world space.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Managers;
using Example;
using Gameplay.Enemies;
using Gameplay.Enemies.Movements;
using Gameplay.Rules;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EnemiesTests : HostTest
    {
        Scene scene;
        /// <summary>
        /// Reads the stats from the rules manager again on every use, so each assertion sees the
        /// current remaining-target count.
        /// </summary>
        Stats S => Manager.Get<RulesManager>().stats;
        /// <summary>
        /// Every AnimatedEnemy still present, found afresh on each use.
        /// </summary>
        static AnimatedEnemy[] Live => Object.FindObjectsOfType<AnimatedEnemy>();
        /// <summary>
        /// Reads the named bool or trigger from the first Animator in the enemy's children.
        /// </summary>
        static bool Trigger(Enemy e, string name) => e.GetComponentInChildren<Animator>().GetBool(name);
        /// <summary>
        /// Passes only within 0.1 of (x, 0, z), so the point must also be on the ground (y = 0).
        /// </summary>
        static void Near(float x, float z, Vector3 p) => Assert.True(Vector3.Distance(new Vector3(x, 0f, z), p) < 0.1f);
        static Vector3 Z(float z) => new Vector3(0f, 0f, z);

        /// <summary>
        /// Each test gets a fresh scene. The movements manager is given the player's transform only
        /// after one host step, and the placement tests below expect instantiated movements to sit
        /// at the player's position.
        /// </summary>
        public EnemiesTests()
        {
            scene = Scene.Build();
            Host.Step();
            Manager.Get<MovementsManager>().InitializeWith(scene.player.transform);
        }

        /// <summary>
        /// A copy of the scene's enemy prefab, kept under scene.prefabs, that a test can change
        /// before the spawner or Instantiate clones it.
        /// </summary>
        AnimatedEnemy Prefab() => Object.Instantiate(scene.enemyPrefab, scene.prefabs.transform);

        /// <summary>
        /// Builds a movement prefab of the given type under scene.prefabs without keeping world
        /// position. Point-based types get a single start point at (0, 0, first).
        /// </summary>
        EnemyMovement Movement(System.Type type, float first = 20f)
        {
            var go = new GameObject();
            go.transform.SetParent(scene.prefabs.transform, false);
            var m = (EnemyMovement)go.AddComponent(type);
            (m as StaticStartPointsEnemyMovement)?.startPoints.Add(Z(first));
            (m as ShowHidePointsEnemyMovement)?.startPoints.Add(Z(first));
            // The eased path goes from (0, 0, first) to (0, 0, 24) at speed 2. With the default
            // first of 20, that is 4 units.
            if (m is EaseBetweenPointsEnemyMovement p)
            {
                p.paths[0].points = new List<Vector3> { Z(first), Z(24f) };
                p.speed = 2f;
            }
            return m;
        }

        /// <summary>
        /// The layer is set before the movement is assigned, so a movement can treat the enemy by
        /// its layer, as the flip test needs for layer 15.
        /// </summary>
        AnimatedEnemy Spawn(EnemyMovement m, int layer = 0)
        {
            // under a parent off the origin: movements place enemies in world space
            var parent = new GameObject().transform;
            parent.position = new Vector3(3f, 0f, -5f);
            var e = Object.Instantiate(scene.enemyPrefab, parent);
            e.gameObject.layer = layer;
            e.AssignAndInitializeMovement(m);
            return e;
        }

        /// <summary>
        /// Puts the player at (7, 3, 0), turned 90° about y. The movement's local z axis then
        /// points along world x, so a start point (0, 0, 20) is expected at world (27, 0, 0).
        /// </summary>
        void PlacePlayer()
        {
            scene.player.transform.position = new Vector3(7f, 3f, 0f);
            scene.player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        }

        [Fact]
        public void LevelStart_Target_DiesOnSecondHitAndGoes()
        {
            // With 2 hit points, the first hit must neither kill the target nor set Die, and the
            // second must.
            scene.enemyPrefab.maxHp = 2;
            scene.StartLevel(2);
            Host.Step();
            var target = Assert.Single(Live);
            // Laid out from level 2's spot (x = 10), on the ground.
            Near(10f, 20f, target.transform.position);
            Assert.Equal(1, S.remainingTargets);
            target.GotHit(target.transform.position, Vector3.forward);
            Assert.False(target.isDead || Trigger(target, "Die"));
            target.GotHit(target.transform.position, Vector3.forward);
            Assert.True(Trigger(target, "Die"));
            // The dead target must still be listed 0.1 s before dieAnimDuration ends and be gone
            // 0.1 s after it. Only then has the remaining-target count dropped from 1 to 0.
            Host.Run(target.dieAnimDuration - 0.1f);
            Assert.Single(Live);
            Host.Run(0.2f);
            Assert.Empty(Live);
            Assert.Equal(0, S.remainingTargets);
        }

        // kind: 0 plain, 1 windmill, 2 wheel, 3 two plain types listed; 2 on start, a curve adds 4/s
        [Theory]
        [InlineData(0, false, 3)]
        [InlineData(1, false, 9)]
        [InlineData(2, false, 13)]
        [InlineData(3, false, 3)]
        [InlineData(0, true, 9999)]
        public void AddSpawnConfiguration_SpawnsCountsAndTurns(int kind, bool curve, int targets)
        {
            var enemy = Prefab();
            enemy.isWindmill = kind == 1;
            enemy.isWheelOfFortune = kind == 2;
            var enemies = kind == 3 ? new Enemy[] { enemy, Prefab() } : new Enemy[] { enemy };
            foreach (var listed in enemies) listed.enemyTransform = listed.transform.FindChild("Model");
            scene.enemyConfiguration.enemies = enemies;
            var spawn = scene.spawnConfiguration;
            spawn.spawnOnStart = 2;
            // The expected counts start from this 1: plain kinds expect 2 added, the windmill 8
            // and the wheel 12.
            S.remainingTargets = 1;
            spawn.hasSpawningCurve = curve;
            if (curve) spawn.spawningCurve = AnimationCurve.Linear(0f, 4f, 10f, 4f);
            Manager.Get<EnemiesSpawnersManager>().AddSpawnConfiguration(spawn);
            Assert.Equal(targets, S.remainingTargets);
            Host.Run(1f);
            Assert.Equal(curve ? 5 : 2, Live.Length);
            // Windmill and wheel models expect a z rotation of 175 (50 × 3.5) after one second,
            // and plain kinds 0. The comparison is rounded to one decimal place.
            Assert.Equal(kind % 3 == 0 ? 0f : 50 * 3.5f, Live[0].enemyTransform.localEulerAngles.z, 1);
        }

        // an arm hides its first child, else the enemy falls
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void GotHit_ArmHidesChild_ElseFalls(bool arm)
        {
            var prefab = Prefab();
            prefab.addRigidbodyOnDeath = !arm;
            prefab.isWindmillArm = arm;
            prefab.gameObject.layer = 15;
            var grandparent = new GameObject().transform;
            // The enemy gets its own parent, which is then put under grandparent, so the test can
            // see whether a falling enemy leaves its direct parent.
            var e = Object.Instantiate(prefab, new GameObject().transform);
            e.transform.parent.SetParent(grandparent);
            var firstChild = e.transform.GetChild(0);
            var animator = e.GetComponentInChildren<Animator>();
            e.GotHit(Vector3.zero, new Vector3(0f, 1f, 2f));
            Assert.Equal(arm, animator.GetBool("Hide"));
            Assert.Equal(arm, animator.enabled);
            if (!arm)
            {
                // A hit direction of (0, 1, 2) expects ten times that velocity. The falling enemy
                // must also end up one level higher, under grandparent, and move from layer 15 to
                // layer 0.
                Assert.Equal(new Vector3(0f, 10f, 20f), e.GetComponent<Rigidbody>().velocity);
                Assert.Same(grandparent, e.transform.parent);
                Assert.Equal(0, e.gameObject.layer);
            }
            Host.Run(e.hideAnimDuration + 0.05f);
            Assert.Equal(-1, S.remainingTargets);
            // Unity's overloaded == makes a destroyed child compare equal to null, so only the arm
            // case expects its first child to be gone.
            Assert.Equal(arm, firstChild == null);
        }

        [Fact]
        public void Enemy_ShadowByHeight_FacesFromCamera()
        {
            var prefab = Prefab();
            prefab.lookAtCameraBack = true;
            prefab.startYRotation = 30;
            prefab.shadowTransform.localScale = Vector3.one * 2f;
            scene.mainCamera.transform.rotation = Quaternion.Euler(0f, 40f, 0f);
            var e = Object.Instantiate(prefab, new Vector3(0f, 5f, 20f), Quaternion.identity);
            // The expected 250 equals the camera's 40 plus 180 plus startYRotation 30.
            Assert.Equal(250f, e.transform.eulerAngles.y, 2);
            Assert.Equal(0.2f, e.shadowTransform.position.y, 4);
            e.transform.position = new Vector3(0f, 2f, 20f);
            // The new shadow scale is read only after one step following the move from height 5 to
            // height 2.
            Host.Step();
            Assert.Equal(1.6f, e.shadowTransform.localScale.x, 4);
        }

        // broken: 0 none, 1 no enemy config, 2 no enemies, 3 no movements
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void AssertProperlyConfigurated_RefusesMissingParts(int broken)
        {
            var spawn = scene.spawnConfiguration;
            var config = spawn.enemyConfiguration;
            if (broken == 1) spawn.enemyConfiguration = null;
            if (broken == 2) config.enemies = new Enemy[0];
            if (broken == 3) config.movements = null;
            // Record.Exception gives null when nothing throws, so case 0 compares null with
            // typeof(Exception) and yields false. Broken cases must throw exactly
            // System.Exception, not a subclass.
            Assert.Equal(broken != 0, Record.Exception(() => spawn.AssertProperlyConfigurated())?.GetType() == typeof(System.Exception));
        }

        [Fact]
        public void LevelStart_PathMovement_EasesAndLoops()
        {
            scene.enemyConfiguration.movements = new EnemyMovement[] { scene.pathMovementPrefab };
            scene.StartLevel(1);
            var e = Assert.Single(Live);
            Host.Run(6f);
            Near(3f, 25f, e.transform.position);
        }

        [Theory]
        [InlineData(PathsEnemyMovement.Mode.QUEUED_PATHS)]
        [InlineData(PathsEnemyMovement.Mode.RANDOM_PATHS)]
        public void PathsMovement_QueuedOrRandomWorldPaths(PathsEnemyMovement.Mode mode)
        {
            PlacePlayer();
            var prefab = (PathsEnemyMovement)Movement(typeof(EaseBetweenPointsEnemyMovement));
            prefab.mode = mode;
            prefab.paths = Enumerable.Range(0, 3).Select(i => new Path { points = new List<Vector3> { new Vector3(i * 10f, 0f, 20f), Z(30f) } }).ToList();
            var enemies = Enumerable.Range(0, 7).Select(i => Spawn(prefab)).ToList();
            Host.Step();
            // The instantiated movement takes the player's x and z, with y on the ground, even
            // though the player is at height 3.
            Assert.Equal(new Vector3(7f, 0f, 0f), Manager.Get<MovementsManager>().GetInstantiatedMovement(prefab).transform.position);
            // Maps a world z of -10i back to i. For example, z = -20 gives (int)(0.5 + 2) = 2.
            // With the player turned 90° about y, path i's first point (10i, 0, 20) is expected at
            // world z = -10i.
            var picked = enemies.Select(e => (int)(0.5f - e.transform.position.z / 10f)).ToList();
            for (int i = 1; i < picked.Count; i++)
            {
                Assert.NotEqual(picked[i - 1], picked[i]);
                // No path may repeat for consecutive enemies in either mode. Queued mode must also
                // cycle 0, 1, 2, 0, … in spawn order.
                if (mode == PathsEnemyMovement.Mode.QUEUED_PATHS) Assert.Equal(i % 3, picked[i]);
            }
        }

        // endsAt 0: never
        [Theory]
        [InlineData(typeof(StaticStartPointsEnemyMovement), 0f)]
        [InlineData(typeof(EaseBetweenPointsEnemyMovement), 0f)]
        [InlineData(typeof(ShowHidePointsEnemyMovement), 1.5f)]
        [InlineData(typeof(ShowEaseHideEnemyMovement), 2f)]
        public void Movement_EndsOrNot_ThenEnemyHides(System.Type type, float endsAt)
        {
            PlacePlayer();
            var prefab = Movement(type);
            // Fixes the visible time at exactly endsAt, so Hide must be off 0.1 s before it and on
            // 0.05 s after it.
            if (prefab is ShowHidePointsEnemyMovement sh) sh.visibleDurationFrom = sh.visibleDurationTo = endsAt;
            var e = Spawn(prefab);
            Host.Step();
            Near(27f, 0f, e.transform.position);
            // A movement that never ends is watched for 20 s, and its enemy must never hide, be
            // destroyed or change the remaining-target count.
            Host.Run((endsAt == 0f ? 20f : endsAt) - 0.1f);
            Assert.False(Trigger(e, "Hide"));
            Host.Run(0.15f);
            Assert.Equal(endsAt != 0f, Trigger(e, "Hide"));
            Host.Run(e.hideAnimDuration);
            Assert.Equal(endsAt == 0f, e != null);
            Assert.Equal(endsAt == 0f ? 0 : -1, S.remainingTargets);
        }

        [Fact]
        public void EaseBetweenPoints_FlipsLayer15EnemiesGoingBack()
        {
            var prefab = (EaseBetweenPointsEnemyMovement)Movement(typeof(EaseBetweenPointsEnemyMovement));
            prefab.flipEnemiesOnPathEnd = true;
            var e = new[] { Spawn(prefab, 15), Spawn(prefab) };
            // After 1 s of the 4-unit path at speed 2, nothing is flipped yet. By 3 s only the
            // layer 15 enemy has a flipped x scale.
            Host.Run(1f);
            Assert.Equal(1f, e[0].transform.localScale.x);
            Host.Run(2f);
            Assert.Equal(new[] { -1f, 1f }, e.Select(x => x.transform.localScale.x));
        }

        [Fact]
        public void Accumulated_HandsEnemiesOutInTurn()
        {
            var accumulated = (AccumulatedEnemyMovement)Movement(typeof(AccumulatedEnemyMovement));
            accumulated.accumulatedMovements.AddRange(new[] { Movement(typeof(StaticStartPointsEnemyMovement)), Movement(typeof(ShowEaseHideEnemyMovement), 30f) });
            var e = Enumerable.Range(0, 3).Select(i => Spawn(accumulated)).ToList();
            Host.Step();
            // The sub-movements are handed out in turn, so the three enemies get static,
            // show-ease-hide and static again. Adding 0.5 before the int cast rounds each z to the
            // nearest unit.
            Assert.Equal(new[] { 20, 30, 20 }, e.Select(x => (int)(x.transform.position.z + 0.5f)));
            e[0].GotHit(Vector3.zero, Vector3.forward);
            Host.Run(3.1f);
            // Only the show-ease-hide enemy hides. The static enemy that was hit first is not
            // expected to set Hide.
            Assert.Equal(new[] { false, true, false }, e.Select(x => Trigger(x, "Hide")));
        }

        [Fact]
        public void ShieldWall_KeepsShowingShields()
        {
            var shield = new GameObject();
            // The shield starts inactive, and its animator is a child of it. The controller is
            // still expected to set Hide on that animator again and again.
            shield.SetActive(false);
            var animator = new GameObject().AddComponent<Animator>();
            animator.transform.SetParent(shield.transform);
            new GameObject().AddComponent<ShieldWallAnimationController>().shield = new[] { shield };
            // After a quarter second, Hide must stay off, then be set within each following half
            // second. ResetTrigger clears it so the next round starts from false.
            Host.Run(0.25f);
            for (int i = 0; i < 3; i++)
            {
                Assert.False(animator.GetBool("Hide"));
                Host.Run(0.5f);
                Assert.True(animator.GetBool("Hide"));
                animator.ResetTrigger("Hide");
            }
        }
    }
}
