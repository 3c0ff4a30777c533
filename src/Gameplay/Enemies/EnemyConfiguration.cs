/*
 * Holds the enemy prefabs and movements a spawn configuration picks from at random.
 */
using Gameplay.Enemies.Movements;
using UnityEngine;

namespace Gameplay.Enemies {
    public class EnemyConfiguration : MonoBehaviour {
        public Enemy[] enemies;


        public EnemyMovement[] movements;


        /// <summary>
        /// Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can
        /// come up. Both arrays must be non-empty.
        /// </summary>
        public Enemy GetRandomEnemy() => enemies[Random.Range(0, enemies.Length)];
        public EnemyMovement GetRandomMovement() => movements[Random.Range(0, movements.Length)];

        /// <summary>
        /// Throws on an empty or missing array, or on the first null entry.
        /// </summary>
        public void AssertProperlyConfigurated() {
            if ( enemies == null || enemies.Length == 0 || movements == null || movements.Length == 0 ) {
                throw new System.Exception(gameObject.name + " enemy configuration is missing enemies or movements!");
            }

            foreach( var e in enemies )
                if( e == null )
                    throw new System.Exception(gameObject.name + ": one of enemies in enemy configuration is not assigned!");

            foreach( var m in movements )
                if( m == null )
                    throw new System.Exception(gameObject.name + ": one of movements in enemy configuration is not assigned!");
        }
    }
}
