/*
 * Attaches an EasedPathAgent to each enemy; the agent then moves the enemy in its own FixedUpdate.
 * An enemy's movement counts as ended only after StopMovement has removed its agent.
 */
using System.Collections.Generic;
using Common.Utils;
using UnityEngine;

namespace Gameplay.Enemies.Movements {
    public class EaseBetweenPointsEnemyMovement : PathsEnemyMovement {

        public EaseType easeType;
        public float speed = 1;
        public bool flipEnemiesOnPathEnd;

        protected Dictionary<Enemy, EasedPathAgent> enemyAgents = new Dictionary<Enemy, EasedPathAgent>();

        public override void InitMovement(Enemy enemy) {
            if( enemyAgents.ContainsKey(enemy) ) {
                // A second registration keeps the existing agent and its path.
                Debug.LogWarning("Something's wrong. Enemy " + enemy.gameObject.name + " has already been registered in " + gameObject.name);
                return;
            }

            var easedAgent = enemy.gameObject.AddComponent<EasedPathAgent>();
            easedAgent.speed = speed;
            easedAgent.flipEnemiesOnPathEnd = flipEnemiesOnPathEnd;
            easedAgent.easeType = easeType;
            // AssignPath comes last because it starts the first segment, which reads the settings
            // copied above.
            easedAgent.AssignPath(GetNextPath());
            enemyAgents[enemy] = easedAgent;
        }

        /// <summary>
        /// The agent moves itself, so there is nothing to do here.
        /// </summary>
        public override void UpdateMovement(Enemy enemy) { }

        public override bool HasEnded(Enemy enemy) {
            bool stillExistsAndHasNotEnded = enemyAgents.ContainsKey(enemy);
            return stillExistsAndHasNotEnded == false;
        }

        public override void StopMovement(Enemy enemy) {
            if( enemyAgents.TryGetValue(enemy, out EasedPathAgent easedPathAgent) ) {
                Destroy(easedPathAgent);
                enemyAgents.Remove(enemy);
            }
        }

    }
}
