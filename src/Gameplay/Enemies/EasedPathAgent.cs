/*
 * Moves its GameObject along a Path one segment at a time, easing each segment by easeType.
 * AssignPath starts the first segment; FixedUpdate then either starts the next segment once the
 * current one's time is up or sets the position within the current one. Each segment lasts its
 * length divided by speed. At the last point the path wraps to its start, unless stopAtEnd sets
 * stopped.
 */
using Common.Managers;
using Common.Utils;
using Gameplay.Enemies.Movements;
using Gameplay.Rules;
using UnityEngine;

namespace Gameplay.Enemies {
    public class EasedPathAgent : MonoBehaviour {
        public EaseType easeType;
        public float speed = 1;
        public bool stopAtEnd;
        public bool flipEnemiesOnPathEnd;

        Path path;
        float lastEaseStartTime;
        float easeDuration;
        /// <summary>
        /// Both indices start at 0, so the first segment after AssignPath runs from point 0 to
        /// point 1.
        /// </summary>
        int targetPathPointIndex;
        int lastTargetPathPointIndex;


        /// <summary>
        /// Settings must be assigned before this call, because StartNextEase reads speed and the
        /// flip options right away.
        /// </summary>
        public void AssignPath(Path path) {
            this.path = path;

            StartNextEase();
        }

        public bool stopped { get; private set; }

        void FixedUpdate() {
            if( stopped ) return;


            if( Time.time > lastEaseStartTime + easeDuration )
                StartNextEase();
            else
                UpdateCurrentEase();
        }

        void StartNextEase() {
            lastEaseStartTime = Time.time;
            lastTargetPathPointIndex = targetPathPointIndex;
            ++targetPathPointIndex;

            // With 3 points the segments run 0→1 and 1→2, then index 3 wraps to 0 for 2→0. A
            // one-point path wraps straight to 0 and gives a zero-length segment.
            if( targetPathPointIndex >= path.points.Count ) {
                if( stopAtEnd ) {
                    stopped = true;
                    return;
                }

                targetPathPointIndex %= path.points.Count;
            }

            float lenOfNextEase = (path.points[targetPathPointIndex] - path.points[lastTargetPathPointIndex]).magnitude;

            // The x scale is positive when the segment heads toward +z and negative otherwise,
            // including segments with no change in z.
            if (flipEnemiesOnPathEnd && gameObject.layer == 15) {
                if (path.points[targetPathPointIndex].z - path.points[lastTargetPathPointIndex].z > 0) {
                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                } else {
                    transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                }
            }
            
            // For example, a segment 5 units long at speed 2 lasts 2.5 seconds.
            easeDuration = lenOfNextEase / speed;
        }

        void UpdateCurrentEase() {
            float normalizedT = (Time.time - lastEaseStartTime) / easeDuration;

            Vector3 lastPoint = path.points[lastTargetPathPointIndex];
            Vector3 nextPoint = path.points[targetPathPointIndex];
            Vector3 currentEasedPosition = lastPoint;

            // Axes that do not change keep the start point's value. Each other axis is passed
            // through Easing.Ease with the fraction of the segment elapsed.
            if( lastPoint.x != nextPoint.x )
                currentEasedPosition.x = Easing.Ease(easeType, lastPoint.x, nextPoint.x, normalizedT);
            if( lastPoint.y != nextPoint.y )
                currentEasedPosition.y = Easing.Ease(easeType, lastPoint.y, nextPoint.y, normalizedT);
            if( lastPoint.z != nextPoint.z )
                currentEasedPosition.z = Easing.Ease(easeType, lastPoint.z, nextPoint.z, normalizedT);

            transform.position = currentEasedPosition;
        }

    }
}
