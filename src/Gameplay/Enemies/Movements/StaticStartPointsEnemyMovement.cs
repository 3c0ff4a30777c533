/*
 * Places each enemy once at the next start point, in world space and in loop or random order by
 * mode. The movement never ends and never moves the enemy again, so the enemy stays until it is
 * killed or disposed.
 */
using System.Collections.Generic;
using Common.Utils;
using UnityEngine;

namespace Gameplay.Enemies.Movements {

    public class StaticStartPointsEnemyMovement : EnemyMovement {

        public enum Mode { QUEUED_START_POINTS, RANDOM_START_POINTS }
        public Mode mode;

        public bool lookInDirectionOfCamera = true;
        public List<Vector3> startPoints = new List<Vector3>();

        IEnumerator<Vector3> pointsEnumerator;

        public override void Init() {
            if( mode == Mode.QUEUED_START_POINTS )
                pointsEnumerator = Enumerators.Loop(startPoints);
            else if( mode == Mode.RANDOM_START_POINTS )
                pointsEnumerator = Enumerators.RandomButNotPrevious(startPoints);
        }

        public override void InitMovement(Enemy enemy) {
            enemy.transform.position = GetNextStartPos();
        }

        Vector3 GetNextStartPos() {
            pointsEnumerator.MoveNext();
            // Each call advances the shared enumerator, so each new enemy gets the next point.
            return LocalToWorldGroundPos(pointsEnumerator.Current);
        }

        Vector3 LocalToWorldGroundPos(Vector3 localPoint) {
            return transform.TransformPoint(localPoint);
        }

        public override void UpdateMovement(Enemy enemy) { }

        public override bool HasEnded(Enemy enemy) { return false; }

        public override void StopMovement(Enemy enemy) { }
    }
}
