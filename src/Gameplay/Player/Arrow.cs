/*
 * Moves a shot arrow step by step under gravity and wind, stops it at the first collider, and
 * calls back with the hit.
 */
using UnityEngine;
using Gameplay.Enemies;

namespace Gameplay.Player
{
    /// <summary>
    /// Flies under gravity, pushed sideways by the wind, and sticks to the first collider on its
    /// way.
    /// </summary>
    public class Arrow : MonoBehaviour
    {
        public delegate void OnHit(ShootingManager.ShootInput input, HitInfo hitInfo);

        public class HitInfo
        {
            public Arrow arrow;
            public GameObject hitGameObject;
            public Vector3 hitPoint;
            public Vector3 hitDir;
        }

        ShootingManager.ShootInput input;
        OnHit onEnemy;
        OnHit onScenery;
        Vector3 velocity;
        Vector3 windAcceleration;
        bool flying;

        public void Go(ShootingManager.ShootInput input, OnHit onEnemy, OnHit onScenery)
        {
            this.input = input;
            this.onEnemy = onEnemy;
            this.onScenery = onScenery;
            velocity = input.direction.normalized * input.speed;
            // The wind is horizontal and perpendicular to the aim: for direction (0, 0, 1),
            // Cross(up, direction) is (1, 0, 0), so a positive wind pushes toward +x.
            windAcceleration = Vector3.Cross(Vector3.up, input.direction).normalized * input.wind;
            flying = true;
        }

        void FixedUpdate()
        {
            if (!flying) return;

            // Velocity is updated before the step; inside FixedUpdate, Time.deltaTime returns the
            // fixed step.
            velocity += (Physics.gravity + windAcceleration) * Time.deltaTime;
            Vector3 step = velocity * Time.deltaTime;

            RaycastHit hit;
            // The ray covers exactly this step's travel, so a thin collider cannot be skipped
            // between frames.
            if (Physics.Raycast(transform.position, step, out hit, step.magnitude))
            {
                flying = false;
                transform.position = hit.point;
                // The arrow keeps its world pose while it is parented, so it stays stuck and moves
                // with the hit object.
                transform.SetParent(hit.transform, true);

                HitInfo hitInfo = new HitInfo
                {
                    arrow = this,
                    hitGameObject = hit.collider.gameObject,
                    hitPoint = hit.point,
                    hitDir = velocity.normalized
                };
                // GetComponentInParent counts child colliders, such as a target's Body, as enemy
                // hits.
                if (hit.collider.GetComponentInParent<Enemy>() != null)
                    onEnemy(input, hitInfo);
                else
                    onScenery(input, hitInfo);
            }
            else
            {
                transform.position += step;
                transform.rotation = Quaternion.LookRotation(velocity);
            }
        }

        public void DisableParticles()
        {
            foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
            {
                particles.gameObject.SetActive(false);
            }
        }
    }
}
