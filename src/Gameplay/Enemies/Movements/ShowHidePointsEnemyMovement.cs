/*
 * Places each enemy at the next start point in world space and gives it a random visible time.
 * Enemy polls HasEnded each physics step; once that time passes, it stops the movement and calls
 * OnPathEnd.
 */
using System.Collections.Generic;
using Common.Utils;
using UnityEngine;

namespace Gameplay.Enemies.Movements {

    public class ShowHidePointsEnemyMovement : EnemyMovement {

        public enum Mode { QUEUED_START_POINTS, RANDOM_START_POINTS }
        public Mode mode;

        public bool lookInDirectionOfCamera = true;

        public float visibleDurationFrom = 2f;
        public float visibleDurationTo = 2f;

        public List<Vector3> startPoints = new List<Vector3>();

        Dictionary<Enemy, float> enemiesHideTime = new Dictionary<Enemy, float>();
        IEnumerator<Vector3> pointsEnumerator;

        public override void Init() {
            if( mode == Mode.QUEUED_START_POINTS )
                pointsEnumerator = Enumerators.Loop(startPoints);
            else if( mode == Mode.RANDOM_START_POINTS )
                pointsEnumerator = Enumerators.RandomButNotPrevious(startPoints);
        }

        public override void InitMovement(Enemy enemy) {
            enemy.transform.position = GetNextStartPos();
            // Random.Range with floats includes both ends. With bounds 2 and 4 at time 10, the
            // enemy hides somewhere between 12 and 14.
            enemiesHideTime[enemy] = Time.time + Random.Range(visibleDurationFrom, visibleDurationTo);
        }

        Vector3 GetNextStartPos() {
            pointsEnumerator.MoveNext();
            return LocalToWorldGroundPos(pointsEnumerator.Current);
        }

        Vector3 LocalToWorldGroundPos(Vector3 localPoint) {
            return transform.TransformPoint(localPoint);
        }

        public override void UpdateMovement(Enemy enemy) { }

        public override bool HasEnded(Enemy enemy) {
            bool hasAlreadyStartedHiding = enemiesHideTime.TryGetValue(enemy, out float timeEndsVisibility);
            // An enemy with no record counts as ended.
            return hasAlreadyStartedHiding == false || Time.time > timeEndsVisibility;
        }

        public override void StopMovement(Enemy enemy) {
            if( enemiesHideTime.ContainsKey(enemy) ) {
                enemiesHideTime.Remove(enemy);
            }
        }
    }
}
