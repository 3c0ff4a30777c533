/*
 * Combines several movements and gives each enemy one of them. Init gets a shared copy of each
 * child movement from MovementsManager and builds an enumerator over them according to mode.
 * InitMovement then records the chosen child for each enemy. Update, HasEnded and Stop forward to
 * that child, and Stop removes the record.
 */
using System.Collections.Generic;
using Common.Managers;
using Common.Utils;

namespace Gameplay.Enemies.Movements {
    public class AccumulatedEnemyMovement : EnemyMovement {

        public enum Mode { QUEUED_MOVEMENTS, RANDOM_MOVEMENTS }
        public Mode mode;

        public List<EnemyMovement> accumulatedMovements = new List<EnemyMovement>();

        /// <summary>
        /// One entry per enemy currently moving. Calling Update or HasEnded for an enemy without an
        /// entry throws KeyNotFoundException.
        /// </summary>
        Dictionary<Enemy, EnemyMovement> enemyToMovement;

        List<EnemyMovement> instantiatedAccumulatedMovements = new List<EnemyMovement>();
        IEnumerator<EnemyMovement> movementsEnumerator;

        public override void Init() {
            enemyToMovement = new Dictionary<Enemy, EnemyMovement>();

            PrepareMovements();
            PrepareEnumerator();
        }

        void PrepareMovements() {
            var movementsManager = Manager.Get<MovementsManager>();
            foreach( var movement in accumulatedMovements )
                instantiatedAccumulatedMovements.Add(movementsManager.GetInstantiatedMovement(movement));
        }

        void PrepareEnumerator() {
            if( mode == Mode.QUEUED_MOVEMENTS )
                movementsEnumerator = Enumerators.Loop(instantiatedAccumulatedMovements);
            else if( mode == Mode.RANDOM_MOVEMENTS )
                movementsEnumerator = Enumerators.RandomButNotPrevious(instantiatedAccumulatedMovements);
        }

        public override void InitMovement(Enemy enemy) {
            // Each enemy advances the shared enumerator, so in queued mode consecutive enemies get
            // consecutive children.
            movementsEnumerator.MoveNext();
            var nextMovement = movementsEnumerator.Current;

            enemyToMovement[enemy] = nextMovement;
            nextMovement.InitMovement(enemy);
        }

        public override void UpdateMovement(Enemy enemy) {
            enemyToMovement[enemy].UpdateMovement(enemy);
        }

        public override bool HasEnded(Enemy enemy) {
            return enemyToMovement[enemy].HasEnded(enemy);
        }

        public override void StopMovement(Enemy enemy) {
            enemyToMovement[enemy].StopMovement(enemy);
            enemyToMovement.Remove(enemy);
        }

    }
}
