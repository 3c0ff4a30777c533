/*
 * Serializable spawn settings: the spawn-rate curve, the enemy pool and how many enemies to spawn
 * at once.
 */
using System;
using UnityEngine;

namespace Gameplay.Enemies {

    [Serializable]
    public class EnemiesSpawnConfiguration {
        public bool hasSpawningCurve;
        /// <summary>
        /// This default is flat at zero over 0–10.
        /// </summary>
        public AnimationCurve spawningCurve = AnimationCurve.Linear(0, 0, 10, 0);
        public EnemyConfiguration enemyConfiguration;
        public uint spawnOnStart;

        /// <summary>
        /// Throws on the first missing reference, then checks the enemy configuration.
        /// </summary>
        public void AssertProperlyConfigurated() {
            if( spawningCurve == null || enemyConfiguration == null )
                throw new Exception("Enemies spawn configuration is missing spawningCurve or enemyConfiguration!");

            enemyConfiguration.AssertProperlyConfigurated();
        }
    }

}
