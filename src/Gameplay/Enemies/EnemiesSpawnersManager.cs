/*
 * Runs every added spawn configuration. AddSpawnConfiguration records the start time, spawns the
 * spawnOnStart batch immediately and updates the remaining-target count. FixedUpdate keeps
 * spawning only for configurations that have a curve. Init must run before any configuration is
 * added.
 */
using System.Collections.Generic;
using Common.Managers;
using Gameplay.Rules;
using UnityEngine;

namespace Gameplay.Enemies {

    public class EnemiesSpawnersManager : Manager {

        /// <summary>
        /// Tracks timing for one configuration. startTime anchors the curve, and lastSpawnTime
        /// spaces out the spawns.
        /// </summary>
        class SpawningInfo {
            public EnemiesSpawnConfiguration configuration;
            public float lastSpawnTime;
            public float startTime;
        }


        List<SpawningInfo> spawningInfos;


        RulesManager rulesManager;


        public override void Init() {
            spawningInfos = new List<SpawningInfo>();
            rulesManager = Manager.Get<RulesManager>();
        }

        /// <summary>
        /// Only forgets the configurations; enemies that already spawned stay.
        /// </summary>
        public void Clear() => spawningInfos.Clear();

        public void AddSpawnConfiguration(EnemiesSpawnConfiguration configuration) {
            var info = new SpawningInfo {
                configuration = configuration,
                lastSpawnTime = Time.time,
                startTime = Time.time
            };
            spawningInfos.Add(info);
            var spawned = new List<Enemy>();
            for( uint i = 0; i < configuration.spawnOnStart ; ++i )
                spawned.Add(Spawn(info));

            if (configuration.hasSpawningCurve) {
                // Curve configurations overwrite the count with 9999 instead of adding to it.
                rulesManager.stats.remainingTargets = 9999;
            } else {
                // Each spawned enemy adds its worth: 4 for a windmill, 6 for a wheel of fortune,
                // 1 otherwise.
                foreach (var enemy in spawned) {
                    if (enemy.isWindmill) {
                        rulesManager.stats.remainingTargets += 4;
                    } else if (enemy.isWheelOfFortune) {
                        rulesManager.stats.remainingTargets += 6;
                    } else {
                        rulesManager.stats.remainingTargets += 1;
                    }

                }
            }


           
        }

        void FixedUpdate() {
            // Configurations without a curve spawn only their start batch.
            foreach( var info in spawningInfos ) {
                if( !info.configuration.hasSpawningCurve )
                    continue;
                // The curve gives spawns per second at the seconds elapsed since the configuration
                // was added.
                float spawnsPerSecond = info.configuration.spawningCurve.Evaluate(Time.time - info.startTime);
                // A rate of 2 gives 0.5 s between spawns. A rate of zero or below is clamped to
                // Epsilon, so the gap becomes enormous and spawning effectively stops.
                float timeBetweenSpawns = 1f / Mathf.Max(spawnsPerSecond, Mathf.Epsilon);

                bool hasTimeFromLastSpawnPassed = Time.time > info.lastSpawnTime + timeBetweenSpawns;
                if( hasTimeFromLastSpawnPassed ) {
                    Spawn(info);
                    info.lastSpawnTime = Time.time;
                }
            }
        }

        /// <summary>
        /// Picks a random enemy prefab and a random movement, spawns the enemy at the origin and
        /// hands it the movement. The start-batch tally reads the flags of the returned enemy.
        /// </summary>
        Enemy Spawn(SpawningInfo info) {
            var randomEnemy = info.configuration.enemyConfiguration.GetRandomEnemy();
            var randomMovement = info.configuration.enemyConfiguration.GetRandomMovement();

            var instEnemy = randomEnemy.gameObject.Spawn(Vector3.zero, Quaternion.identity).GetComponent<Enemy>();
            instEnemy.AssignAndInitializeMovement(randomMovement);
            return randomEnemy;
        }

    }

}
