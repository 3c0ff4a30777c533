/*
 * Zooms the main camera's field of view in while the weapon animator is in an aim state and out
 * otherwise. It also tilts the camera toward where the weapon points, in proportion to how far the
 * view is zoomed. FixedUpdate starts a zoom only when the wanted direction changes, recording the
 * starting FOV and time, and then eases the FOV each step until it reaches the target.
 */
using UnityEngine;
using Common.Utils;
using Common.Behaviours.RotationEffects;

namespace Gameplay.Player
{
    public class PlayerMainCamera : MonoBehaviour 
    {
        public Camera mainCamera;
        PlayerWeapon weapon;
        PlayerWeaponAnimator weaponAnimator;

        /// <summary>
        /// True while zooming in or zoomed, false while zooming out or resting at the main FOV.
        /// </summary>
        bool fovZooming;
        float targetFov;
        float startFov;
        float zoomStartTime;
        float zoomDuration;
        EaseType easeType;

        RotationEffectsController rotationsController;
        public LerpRotationEffect aimLerpModifier = new LerpRotationEffect();

        void Awake()
        {
            weapon = GetComponent<PlayerWeapon>();
            weaponAnimator = GetComponent<PlayerWeaponAnimator>();

            rotationsController = new RotationEffectsController(false);
            rotationsController.AddModifier(0, aimLerpModifier);

            // Makes the main FOV the target, so the camera eases to it from whatever value it
            // starts with.
            FovStartZoomOut();
        }

        void FixedUpdate()
        {
            if (weaponAnimator.CanApplyZoomIn() && !fovZooming)
            {
                FovStartZoomIn();
            }
            else if(!weaponAnimator.CanApplyZoomIn() && fovZooming)
            {
                FovStartZoomOut();
            }

            if (mainCamera.fieldOfView != targetFov)
            {
                FovUpdateZoom();
            }

            UpdateCameraRotation();
        }

        void FovStartZoomIn()
        {
            zoomStartTime = Time.time;
            zoomDuration = GlobalConfig.get.cameraFovZoomInDuration;
            easeType = GlobalConfig.get.cameraFovZoomInEaseType;
            fovZooming = true;
            // Starting from the current FOV lets a zoom that reverses midway carry on from where
            // the other one stopped.
            startFov = mainCamera.fieldOfView;
            targetFov = GlobalConfig.get.cameraFovZoom;
        }
        void FovStartZoomOut()
        {
            zoomStartTime = Time.time;
            zoomDuration = GlobalConfig.get.cameraFovZoomOutDuration;
            easeType = GlobalConfig.get.cameraFovZoomOutEaseType;
            fovZooming = false;
            startFov = mainCamera.fieldOfView;
            targetFov = GlobalConfig.get.cameraFovMain;
        }
        void FovUpdateZoom()
        {
            // Clamped, so once zoomDuration seconds have passed the FOV holds its end value.
            float t = Mathf.Clamp((Time.time - zoomStartTime) / zoomDuration, 0f, 1f);
            if (fovZooming)
            {
                // The ease runs toward the main FOV; when zooming in, t is reversed so it runs
                // backward from the FOV the zoom started at toward the zoom value.
                t = 1f - t;
            }
            mainCamera.fieldOfView = Easing.Ease(
                easeType,
                fovZooming ? GlobalConfig.get.cameraFovZoom : startFov,
                fovZooming ? startFov : GlobalConfig.get.cameraFovMain,
                t);
        }

        void UpdateCameraRotation()
        {
            // With no zoom the difference is zero and the camera keeps its rest angles. For
            // example, a main FOV of 60 and a current FOV of 40 give a difference of 20. Pitch is
            // then 10 times the weapon's X factor. Yaw is 20 times its Y factor times (2.5 minus
            // the aspect), which is about 0.72 at 16:9, so full yaw gives about 14.4 degrees.
            float fovDiff = GlobalConfig.get.cameraFovMain - mainCamera.fieldOfView;
            float angle = fovDiff / 2;
            float yRotationFactor = weapon.GetCurrentYRotationFactor() * (2.5f - mainCamera.aspect);
            float xRotationFactor = weapon.GetCurrentXRotationFactor();
            mainCamera.transform.localEulerAngles = new Vector3(
                angle * xRotationFactor,
                fovDiff * yRotationFactor,
                0f);
        }
    }

}
