/*
 * Holds one enemy's hit points and delegates its motion to a shared EnemyMovement. Each physics
 * step it drives that movement and ends it when HasEnded reports true. It also spins wheel and
 * windmill parts and keeps the shadow scaled to height. Each removal path lowers RulesManager's
 * remainingTargets by one.
 */
using Common.Managers;
using Gameplay.Enemies.Movements;
using Gameplay.Rules;
using UnityEngine;


namespace Gameplay.Enemies {

    public class Enemy : MonoBehaviour {

        [Header("Default Enemy Settings")]
        public uint maxHp = 1;

        public Transform bestTargetTransform;

        public float sizeOfTargetCenter = 1f;
        float boundingSphereRadius = 1f;

        public bool lookAtCameraBack;
        [Range(-90, 90)]
        public int startYRotation;

        public bool addRigidbodyOnDeath;

        public Transform shadowTransform;
        /// <summary>
        /// Captured on enable so UpdateShadow can scale from the authored size.
        /// </summary>
        Vector3 baseShadowScale;

        [Header("Wheel Of Fortune Settings")]
        public bool isWheelOfFortune;
        public bool isWindmill;
        public Transform enemyTransform;

        public float rotationSpeed = 3.5f;

        public bool isDead => hp == 0;
        /// <summary>
        /// Unsigned; isDead is true only when hp is exactly 0.
        /// </summary>
        uint hp;

        EnemyMovement movement;

        /// <summary>
        /// Runs on every enable, so a re-enabled enemy gets full hp again.
        /// </summary>
        void OnEnable() {
            hp = maxHp;

            OnSpawn();

            CalculateBoundingSphereRadius();

            if( lookAtCameraBack ) {
                // Faces away along the camera's forward axis, then turns startYRotation degrees
                // about its own up axis.
                transform.rotation = Quaternion.LookRotation(-Camera.main.transform.forward);
                transform.Rotate(Vector3.up * startYRotation);
            }

            if( shadowTransform != null ) {
                baseShadowScale = shadowTransform.localScale;
                UpdateShadow();
            }
        }

        void CalculateBoundingSphereRadius() {
            boundingSphereRadius = 0;
            foreach( var renderer in gameObject.GetComponentsInChildren<Renderer>() ) {
                // Takes the largest magnitude of any child renderer's transformed bounds maximum,
                // divided by sizeOfTargetCenter.
                float distance = renderer.transform.TransformVector(renderer.bounds.max).magnitude / sizeOfTargetCenter;
                boundingSphereRadius = Mathf.Max(boundingSphereRadius, distance);
            }
        }

        public void AssignAndInitializeMovement(EnemyMovement movementInPrefab) {
            // Movement instances are shared: MovementsManager returns one copy per prefab movement
            // for every enemy that uses it.
            movement = Manager.Get<MovementsManager>().GetInstantiatedMovement(movementInPrefab);
            movement.InitMovement(this);
        }

        public void GotHit(Vector3 hitPoint, Vector3 hitDir) {
            --hp;

            OnHit();

            if( isDead ) {
                // Clearing movement stops FixedUpdate from driving a dead enemy.
                if( movement != null ) {
                    movement.StopMovement(this);
                    movement = null;
                }

                if( addRigidbodyOnDeath )
                    AddRigidbody(hitPoint, hitDir);
            }
        }

        void AddRigidbody(Vector3 hitPoint, Vector3 hitDir) {
            var rigidbody = gameObject.AddComponent<Rigidbody>();
            // Moves the enemy up one level in the hierarchy, so the enemy must have a parent.
            rigidbody.transform.SetParent(rigidbody.transform.parent.parent);
            rigidbody.AddForceAtPosition(hitDir * GlobalConfig.get.enemyKnockoffPower, hitPoint, ForceMode.Impulse);
            gameObject.layer = 0;
            Manager.Get<RulesManager>().stats.remainingTargets -= 1;
        }

        public int GetPointsForHitIn(Vector3 hitPoint) {
            // Both points go into camera space and lose their depth, so the distance is measured
            // across the screen plane.
            Vector3 cameraHitPoint = Camera.main.transform.InverseTransformPoint(hitPoint);
            cameraHitPoint = new Vector3(cameraHitPoint.x, cameraHitPoint.y);
            Vector3 cameraCentralPoint = Camera.main.transform.InverseTransformPoint(bestTargetTransform.position);
            cameraCentralPoint = new Vector3(cameraCentralPoint.x, cameraCentralPoint.y);

            float distance = Vector3.Distance(cameraCentralPoint, cameraHitPoint);
            float distToCenterScore = GlobalConfig.get.distanceToSCore.Evaluate(distance);
            Debug.LogError(distToCenterScore);

            distToCenterScore = GlobalConfig.get.bestTargetPointsCurve.Evaluate(distToCenterScore);

            // The distance passes through two curves and is then scaled. For example, a curve
            // result of 0.41 with bestTargetPoints 10 gives ceil(4.1) = 5.
            int points = Mathf.CeilToInt(GlobalConfig.get.bestTargetPoints * distToCenterScore);
            Debug.LogError(points);
            return points;
        }

        void FixedUpdate() {
            if( movement != null ) {
                movement.UpdateMovement(this);
                if( movement.HasEnded(this) ) {
                    movement.StopMovement(this);
                    movement = null;
                    // By default OnPathEnd calls Dispose, which destroys the enemy and counts it
                    // as a removed target.
                    OnPathEnd();
                }
            }

            if (isWheelOfFortune || isWindmill) {
                // Turns enemyTransform rotationSpeed degrees about its local z axis every physics
                // step.
                enemyTransform.Rotate(new Vector3(0.0f, 0.0f, rotationSpeed));
            }

            if( shadowTransform != null )
                UpdateShadow();
        }

        public virtual void Dispose() {
            Destroy(gameObject);
            Manager.Get<RulesManager>().stats.remainingTargets -= 1;
        }

        public virtual void DisposeChild() {
            // Destroys only the first child, so at least one child must exist.
            Destroy(transform.GetChild(0).gameObject);
           Manager.Get<RulesManager>().stats.remainingTargets -= 1;
        }

        protected virtual void OnSpawn() {
        }

        protected virtual void OnHit() {
        }

        protected virtual void OnPathEnd() {
            Dispose();
        }

        void UpdateShadow() {
            // Lerp clamps its fraction. With a divider of 10, a height of 4 gives a scale of 0.6;
            // heights of 10 and above give 0, and heights below 0 give 1.
            float shadowScale = Mathf.Lerp(1, 0, transform.position.y / GlobalConfig.get.heightToShadowScaleDivider);
            shadowTransform.localScale = baseShadowScale * shadowScale;
            shadowTransform.SetPositionY(0.2f);
        }

    }

}
