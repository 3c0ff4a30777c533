using UnityEngine;

namespace Gameplay.Enemies.Movements {

    /// <summary>
    /// Shared movement contract. MovementsManager calls Init once per instance. Each enemy then
    /// gets InitMovement, UpdateMovement every physics step, polled HasEnded and StopMovement, so
    /// per-enemy state is kept by Enemy.
    /// </summary>
    public abstract class EnemyMovement : MonoBehaviour {

        public abstract void Init();
        public abstract void InitMovement(Enemy enemy);
        public abstract void UpdateMovement(Enemy enemy);
        public abstract void StopMovement(Enemy enemy);

        public abstract bool HasEnded(Enemy enemy);
    }
}
