/*
 * Makes the eased path a one-way trip: the agent halts at the last point, and the movement then
 * ends, letting Enemy call OnPathEnd.
 */
namespace Gameplay.Enemies.Movements {
    public class ShowEaseHideEnemyMovement : EaseBetweenPointsEnemyMovement {

        public override void InitMovement(Enemy enemy) {
            base.InitMovement(enemy);

            if( enemyAgents.TryGetValue(enemy, out EasedPathAgent easedPathAgent) ) {
                easedPathAgent.stopAtEnd = true;
            }
        }

        public override void UpdateMovement(Enemy enemy) {
            base.UpdateMovement(enemy);

            if( enemyAgents.TryGetValue(enemy, out EasedPathAgent easedPathAgent) ) {
                if (easedPathAgent.stopped) {
                    // Removing the agent makes HasEnded return true on this same check.
                    StopMovement(enemy);
                }
            }
        }
    }
}
