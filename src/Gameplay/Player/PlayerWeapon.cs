/*
 * Turns the current weapon level's transform toward a target angle that is clamped to set bounds,
 * smoothing the motion each frame. It also exposes where arrows spawn and how far the weapon is
 * turned. Input sets the target through RotateFor or resets it with WaitAndRotateToStart, and
 * Update eases the transform toward it.
 */
using System.Linq;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Gameplay.Player
{
    public class PlayerWeapon : MonoBehaviour
    {
        public Transform[] weaponTransform;

        Vector3 targetEuler;

        public Transform arrowSpawnTransform { get; private set; }

        [Header("Rotation bounds for rotating weapon")]
        public Vector2 minWeaponRotation = new Vector2(-30, -30);
        public Vector2 maxWeaponRotation = new Vector2(30, 30);

        void Awake()
        {
            // Weapon level is 1-based, so level 1 reads element 0. A weapon without an arrowSpawn
            // child stops startup with an exception.
            Transform found = weaponTransform[GlobalConfig.get.WeaponLevel-1].FindChildRecursively("arrowSpawn");
            if (found == null)
            {
                throw new Exception("Couldn't find arrowBONE child in weapon!");
            }
            arrowSpawnTransform = found;
        }

        void Update()
        {
            if (weaponTransform[GlobalConfig.get.WeaponLevel-1] != null)
                UpdateCurrentRotation();
        }

        void UpdateCurrentRotation()
        {
            Vector3 currentRotation = weaponTransform[GlobalConfig.get.WeaponLevel-1].localEulerAngles;
            Vector2 angleDiff = new Vector2(
                Mathf.Abs(Mathf.DeltaAngle(currentRotation.x, targetEuler.x)),
                Mathf.Abs(Mathf.DeltaAngle(currentRotation.y, targetEuler.y)));
            // The step is a fixed share of the remaining angle, so the motion slows near the
            // target. At 20 degrees away, with a 0.02 s frame and a weaponSmoothSpeed of 5, the
            // weapon moves 2 degrees this frame.
            angleDiff *= Time.deltaTime * GlobalConfig.get.weaponSmoothSpeed;
            currentRotation.x = Mathf.MoveTowardsAngle(currentRotation.x, targetEuler.x, angleDiff.x); 
            currentRotation.y = Mathf.MoveTowardsAngle(currentRotation.y, targetEuler.y, angleDiff.y);
            weaponTransform[GlobalConfig.get.WeaponLevel-1].localEulerAngles = currentRotation;
        }

        public void RotateFor(Vector2 pixelDiff)
        {
            // Vertical input tilts around X with its sign flipped, and horizontal input turns
            // around Y.
            Vector3 pixelDiffXY = new Vector3(-pixelDiff.y, pixelDiff.x, 0);
            RotateTo(weaponTransform[GlobalConfig.get.WeaponLevel-1].localEulerAngles + pixelDiffXY);
        }

        public void WaitAndRotateToStart()
        {
            StartCoroutine(WaitAndRotateToStartCoroutine(0.5f));
        }
        IEnumerator WaitAndRotateToStartCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            RotateTo(Vector3.zero);
        }

        void RotateTo(Vector3 euler)
        {
            euler.x = ClampAngle(euler.x, minWeaponRotation.x, maxWeaponRotation.x);
            euler.y = ClampAngle(euler.y, minWeaponRotation.y, maxWeaponRotation.y);
            this.targetEuler = euler;
        }

        /// <summary>
        /// Maps the angle to -180..180 for clamping and then back to 0..360. So 350 becomes -10 and
        /// returns as 350, while 200 becomes -160, is clamped to -30 and returns as 330.
        /// </summary>
        float ClampAngle(float angle, float from, float to)
        {
            if (angle > 180) angle = angle - 360;
            angle = Mathf.Clamp(angle, from, to);
            if (angle < 0) angle = 360 + angle;
            return angle;
        }

        public float GetCurrentXRotationFactor()
        {
            // Yields -1..1 within the bounds. For example, a local X of 345 is -15 degrees, which
            // divided by the magnitude of the -30 lower bound gives -0.5.
            float angle = Mathf.DeltaAngle(0f, weaponTransform[GlobalConfig.get.WeaponLevel-1].localEulerAngles.x);
            float boundsLimit = angle < 0f ? minWeaponRotation.x : maxWeaponRotation.x;
            return angle / Mathf.Abs(boundsLimit);
        }
	
        public float GetCurrentYRotationFactor()
        {
            float angle = Mathf.DeltaAngle(0f, weaponTransform[GlobalConfig.get.WeaponLevel-1].localEulerAngles.y);
            float boundsLimit = angle < 0f ? minWeaponRotation.y : maxWeaponRotation.y;
            return angle / Mathf.Abs(boundsLimit);
        }

        public void UpdateArrowSpawnTransform()
        {
            arrowSpawnTransform = weaponTransform[GlobalConfig.get.WeaponLevel-1].FindChildRecursively("arrowSpawn");
        }
    }

}
