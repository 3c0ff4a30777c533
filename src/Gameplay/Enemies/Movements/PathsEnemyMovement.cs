/*
 * Base class for movements that hand out whole paths. Init converts each authored path from this
 * object's local space to world space once; later moves of the object do not change paths already
 * converted. Subclasses take paths with GetNextPath, in loop or random order according to mode.
 */
using System.Collections.Generic;
using Common.Utils;
using UnityEngine;

namespace Gameplay.Enemies.Movements {

    public abstract class PathsEnemyMovement : EnemyMovement {

        public enum Mode { QUEUED_PATHS, RANDOM_PATHS }
        public Mode mode;
        public List<Path> paths = new List<Path> { new Path() };
        List<Path> worldPaths = new List<Path>();

        IEnumerator<Path> pathsEnumerator;

        public override void Init() {
            CalculateWorldCoords();
            PrepareEnumerator();
        }

        void CalculateWorldCoords() {
            foreach( var path in paths ) {
                var newPath = new Path();
                // Clearing is needed because a new Path already holds one origin point.
                newPath.points.Clear();
                for( int i = 0; i < path.points.Count; ++i ) {
                    newPath.points.Add(LocalToWorldGroundPos(path.points[i]));
                }
                worldPaths.Add(newPath);
            }
        }

        Vector3 LocalToWorldGroundPos(Vector3 localPoint) {
            return transform.TransformPoint(localPoint);
        }

        void PrepareEnumerator() {
            if( mode == Mode.QUEUED_PATHS )
                pathsEnumerator = Enumerators.Loop(worldPaths);
            else if( mode == Mode.RANDOM_PATHS )
                pathsEnumerator = Enumerators.RandomButNotPrevious(worldPaths);
        }

        /// <summary>
        /// Each call advances the enumerator, so every enemy gets the next path.
        /// </summary>
        protected Path GetNextPath() {
            pathsEnumerator.MoveNext();
            return pathsEnumerator.Current;
        }

    }

}
