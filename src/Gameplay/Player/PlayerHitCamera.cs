/*
 * Shows a points popup at scored hits and a short hit-camera view placed where the arrow landed;
 * Player.OnHit decides which of them runs. ShowHitCamera records the mode and its start time, and
 * Update ends the view on a held mouse button or after the configured maximum duration.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.Player
{
    public class PlayerHitCamera : MonoBehaviour
    {
        public Animator runHitAnimator;
        public GameObject runHitTextContainer;
        public Text runHitText;

        public GameObject pointsPrefab;

        bool runHitCameraMode;
        float runHitCameraStartTime;
        
        // *** Position hit camera

        public void StartHitCamera(Vector3 hitPoint, Vector3 hitDir)
        {
            ShowHitCamera(hitPoint, hitDir);

            runHitTextContainer.SetActive(false);
        }

        public void StartHitCameraWithPoints(Vector3 hitPoint, Vector3 hitDir, int points)
        {
            ShowHitCamera(hitPoint, hitDir);
            
            runHitTextContainer.SetActive(true);
            runHitText.text = points.ToString();
        }

        // *** Points

        public void ShowPoints(Vector3 hitPoint, int points)
        {
            SpawnPoints(hitPoint, points);
        }

        // *** End it

        public void EndHitCamera()
        {
            // Fires the Hidden trigger as well as clearing Visible, but leaves runHitCameraMode
            // set, so Update can still call HideHitCamera afterwards.
            runHitAnimator.SetTrigger("Hidden");

            runHitAnimator.SetBool("Visible", false);
        }

        // --------------------

        void ShowHitCamera(Vector3 hitPoint, Vector3 hitDir)
        {
            runHitAnimator.SetBool("Visible", true);

            runHitAnimator.transform.position = hitPoint;
            // Aligns the animated object with the shot direction; Player passes the main camera's
            // forward vector here.
            runHitAnimator.transform.rotation = Quaternion.LookRotation(hitDir);

            runHitCameraMode = true;
            runHitCameraStartTime = Time.time;
        }

        void HideHitCamera()
        {
            runHitAnimator.SetBool("Visible", false);

            runHitCameraMode = false;
        }
        
        void SpawnPoints(Vector3 position, int points)
        {
            // Faces along the line from the camera to the hit, so the popup's forward axis points
            // away from the viewer.
            Quaternion rot = Quaternion.LookRotation(position - Camera.main.transform.position);
            GameObject pointsObj = Instantiate(pointsPrefab, position, rot);
            pointsObj.GetComponentInChildren<Text>().text = points.ToString();
        }

        // --------------------

        private void Update()
        {
            if (runHitCameraMode)
            {
                // GetMouseButton is true on every frame the button is held, so a press ends the
                // view at once. Otherwise the view ends once runHitCameraMaxDuration seconds have
                // passed since it started.
                if (Input.GetMouseButton(0) ||
                    Time.time > runHitCameraStartTime + GlobalConfig.get.runHitCameraMaxDuration)
                {
                    HideHitCamera();
                }
            }
        }
    }
}
