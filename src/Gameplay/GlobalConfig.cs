/*
 * Holds game-wide tuning values in one singleton component: weapon power and handling, scoring
 * curves, camera field-of-view zoom timings and eases, and enemy knock-off and shadow scaling.
 */
using UnityEngine;
using Common.Utils;

namespace Gameplay
{
    /// <summary>
    /// Game-wide tuning values, read through GlobalConfig.get.
    /// </summary>
    public class GlobalConfig : MonoBehaviourSingleton<GlobalConfig>
    {
        [Header("Weapon")]
        public int WeaponLevel = 1;
        public float arrowShootPower = 60f;
        public float rotationSpeed = 10f;
        public float weaponSmoothSpeed = 10f;
        public float weaponMaxShakeSize = 1f;
        /// <summary>
        /// Rises linearly from 0 at time 0 to 1 at time 5, so 2.5 reads 0.5.
        /// </summary>
        public AnimationCurve weaponShakeFactorByTime = AnimationCurve.Linear(0f, 0f, 5f, 1f);

        [Header("Points")]
        public int bestTargetPoints = 10;
        /// <summary>
        /// Falls from 1 at 0 to 0 at 1, so a value of 0.25 reads 0.75.
        /// </summary>
        public AnimationCurve distanceToSCore = AnimationCurve.Linear(0f, 1f, 1f, 0f);
        public AnimationCurve bestTargetPointsCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        [Header("Camera")]
        public float cameraFovMain = 60f;
        /// <summary>
        /// Zoom runs from 60 down to 40 over 0.5 s with ease-out, and back over 0.3 s with ease-in.
        /// </summary>
        public float cameraFovZoom = 40f;
        public float cameraFovZoomInDuration = 0.5f;
        public float cameraFovZoomOutDuration = 0.3f;
        public EaseType cameraFovZoomInEaseType = EaseType.EaseOutQuad;
        public EaseType cameraFovZoomOutEaseType = EaseType.EaseInQuad;
        public float runHitCameraMaxDuration = 2f;

        [Header("Enemies")]
        public float enemyKnockoffPower = 10f;
        public float heightToShadowScaleDivider = 10f;
    }
}
