/*
 * Caches one instantiated copy of each prefab movement, keyed by the prefab reference. Copies are
 * parented to playerTransform, so InitializeWith must be called before the first request.
 */
using System.Collections.Generic;
using Common.Managers;
using UnityEngine;

namespace Gameplay.Enemies.Movements {

    public class MovementsManager : Manager {

        Dictionary<EnemyMovement, EnemyMovement> enemyMovements;


        Transform playerTransform;

        public override void Init() {
            enemyMovements = new Dictionary<EnemyMovement, EnemyMovement>();
        }

        public void InitializeWith(Transform playerTransform) {
            this.playerTransform = playerTransform;
        }

        /// <summary>
        /// Destroys every copy and empties the cache, so the next request instantiates a fresh
        /// copy.
        /// </summary>
        public void Clear() {
            foreach( var movement in enemyMovements.Values )
                GameObject.Destroy(movement.gameObject);
            enemyMovements.Clear();
        }

        public EnemyMovement GetInstantiatedMovement(EnemyMovement movementInPrefab) {
            if( enemyMovements.TryGetValue(movementInPrefab, out EnemyMovement instantiatedMovement) )
                return instantiatedMovement;

            InstantiateMovement(movementInPrefab);
            return enemyMovements[movementInPrefab];
        }

        void InstantiateMovement(EnemyMovement movementInPrefab) {
            var instantiatedMovementGO = GameObject.Instantiate(movementInPrefab.gameObject);
            // With false the copy keeps its prefab local values relative to the player; afterwards
            // its height is set to 0.
            instantiatedMovementGO.transform.SetParent(playerTransform, false);
            instantiatedMovementGO.transform.SetPositionY(0);

            var instantiatedMovement = instantiatedMovementGO.GetComponent<EnemyMovement>();
            // Init runs before the copy is cached, so nested movements requested during an
            // AccumulatedEnemyMovement's Init get their entries first.
            instantiatedMovement.Init();
            enemyMovements[movementInPrefab] = instantiatedMovement;
        }

    }

}
