/*
 * Drives the player rig by switching the input, camera, hit-camera, weapon and weapon-animator
 * components on this object on and off together with the gameplay object for the current weapon
 * level. ActivateWith places the rig, stores the wind and enables everything, and Deactivate
 * disables it again. A shot takes ammo from the shared RulesManager stats and asks ShootingManager
 * for an arrow. The result comes back through OnHit, which picks between a points popup and the
 * hit camera.
 */
using UnityEngine;
using Gameplay.Rules;
using Common.Managers;
using Gameplay.States;
using Common.Utils;

namespace Gameplay.Player
{
    public class Player : MonoBehaviourSingleton<Player>
    {
        /// <summary>
        /// Indexed by weapon level minus one, so level 1 uses element 0; the level must lie between
        /// 1 and the array length.
        /// </summary>
        public GameObject[] goActiveOnlyInGameplay;
        public bool initializedDuringThisSession { get; private set; }

        private PlayerInput playerInput;
        private PlayerMainCamera playerMainCamera;
        private PlayerHitCamera playerHitCamera;
        private PlayerWeapon playerWeapon;
        private PlayerWeaponAnimator playerWeaponAnimator;
        private RulesManager rulesManager;

        private float wind;

        /// <summary>
        /// Vertical offset added to the spawn point: with a spawn at y = 0 and the default of 1,
        /// the rig sits at y = 1.
        /// </summary>
        public float heightAboveGround = 1f;
        
        private void Awake()
        {
            // Components
            playerInput = GetComponent<PlayerInput>();
            playerMainCamera = GetComponent<PlayerMainCamera>();
            playerHitCamera = GetComponent<PlayerHitCamera>();
            playerWeapon = GetComponent<PlayerWeapon>();
            // The next step disables all five components before any state is set, so nothing
            // reacts to input until ActivateWith runs.
            playerWeaponAnimator = GetComponent<PlayerWeaponAnimator>();
            // Disables
            DisableAll();
            // Get rules manager
            rulesManager = Manager.Get<RulesManager>();
            // Go to default state
            Manager.Get<StateMachineManager>().SetState<LoadingState>();
            // Increment session no
            PlayerSession.IncrementSessionNo();
        }

        void EnableAll()
        {
            playerInput.enabled = true;
            playerMainCamera.enabled = true;
            playerHitCamera.enabled = true;
            playerWeapon.enabled = true;
            playerWeaponAnimator.enabled = true;
            // Only the object for the current weapon level is toggled. The arrow spawn point and
            // the animator are then looked up again inside that object, so both follow the level.
            goActiveOnlyInGameplay[GlobalConfig.get.WeaponLevel-1].SetActive(true);
            playerWeapon.UpdateArrowSpawnTransform();
            playerWeaponAnimator.UpdateAnimator(goActiveOnlyInGameplay[GlobalConfig.get.WeaponLevel-1]);
        }

        void DisableAll()
        {
            playerInput.enabled = false;
            playerMainCamera.enabled = false;
            playerHitCamera.enabled = false;
            playerWeapon.enabled = false;
            playerWeaponAnimator.enabled = false;
            goActiveOnlyInGameplay[GlobalConfig.get.WeaponLevel-1].SetActive(false);
            playerWeapon.UpdateArrowSpawnTransform();
            playerWeaponAnimator.UpdateAnimator(goActiveOnlyInGameplay[GlobalConfig.get.WeaponLevel-1]);
        }

        public void ActivateWith(Transform positionTransform, float wind)
        {
            // Position
            transform.position = positionTransform.position + Vector3.up * heightAboveGround;
            transform.rotation = positionTransform.rotation;
            // Wind
            this.wind = wind;
            // Activate
            EnableAll();
            // Runs after EnableAll, so the animator being reset is the one UpdateAnimator has just
            // picked, and any touch left over from before is dropped.
            playerInput.Reset();
            playerWeaponAnimator.Reset();
            // Mark as initialized
            initializedDuringThisSession = true;
        }

        public void HideWeapon()
        {
            playerWeaponAnimator.HideWeapon();
        }

        public void Deactivate()
        {
            DisableAll();
        }

        #region Player actions

        public bool HasAmmo()
        {
            return rulesManager.stats.remainingAmmo > 0;
        }

        public void Shoot()
        {
            // The count drops before the arrow exists; PlayerInput.UpdateTouch checks HasAmmo
            // before it reaches a shot.
            rulesManager.stats.remainingAmmo--;

            playerWeaponAnimator.Shoot();
            ShootingManager shootingManager = Manager.Get<ShootingManager>();
            // The spawn point is projected to the screen and a ray is cast back from the main
            // camera through that pixel. The arrow therefore starts at the weapon but flies along
            // the camera's line of sight, not along the weapon's own forward axis.
            Vector3 screenArrowSpawnPoint = Camera.main.WorldToScreenPoint(playerWeapon.arrowSpawnTransform.position);
            Vector3 direction = Camera.main.ScreenPointToRay(screenArrowSpawnPoint).direction;
            ShootingManager.ShootInput input = new ShootingManager.ShootInput
            {
                position = playerWeapon.arrowSpawnTransform.position,
                direction = direction,
                wind = wind,
                speed = GlobalConfig.get.arrowShootPower,
                onHitCallback = OnHit
            };
            shootingManager.RequestShoot(input);
        }

        /// <summary>
        /// The popup appears for every enemy hit with positive points. The hit camera is skipped
        /// under score rules and while the screen is still touched. When the rules hide points,
        /// ShootingManager sends -1 and gotEnemy false, so such hits take the plain hit-camera
        /// branch.
        /// </summary>
        void OnHit(ShootingManager.ShootOutput output)
        {
            // Points view: right now
            if (output.gotEnemy && output.points > 0)
            {
                playerHitCamera.ShowPoints(output.hitPosition, output.points);
            }
            // If rules have score, don't show camera
            if (rulesManager.HasScoreRules())
            {
                return;
            }
            // If still touching, don't show camera (in case of RUN STOP won't show, when touching and hit, akward)
            if (playerInput.IsTouching())
            {
                return;
            }
            // Run hit camera: later, after some time
            if (output.gotEnemy && output.points > 0)
            {
                playerHitCamera.StartHitCameraWithPoints(output.hitPosition, Camera.main.transform.forward, output.points);
            }
            else
            {
                playerHitCamera.StartHitCamera(output.hitPosition, Camera.main.transform.forward);
            }
        }
        #endregion
    }
}
