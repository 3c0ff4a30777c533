/*
 * Wraps the weapon's Animator for the input, camera and player code. It turns calls into Animator
 * parameters and reads back whether the weapon can aim, shoot or zoom. The Animator is found
 * lazily among the children and is replaced by UpdateAnimator when the weapon level's object
 * changes.
 */
using UnityEngine;

namespace Gameplay.Player
{
    public class PlayerWeaponAnimator : MonoBehaviour
    {
        private Animator foundAnimator;
        Animator animator
        {
            get 
            {
                if (foundAnimator == null) 
                { 
                    foundAnimator = gameObject.GetComponentInChildren<Animator>();
                }
                return foundAnimator; 
            }
        }

        public void Reset()
        {
            InformShootDone();
            Unaim();
            ShowWeapon();
            animator.SetTrigger("Reset");
        }

        public bool ReadyForAim()
        {
            // A Shoot Reload value of -1 means ready. Shoot sets it to 0, and only InformShootDone
            // sets it back.
            return animator.GetInteger("Shoot Reload") == -1;
        }

        public void Aim()
        {
            animator.SetBool("Aim", true);
        }
        public void Unaim()
        {
            animator.SetBool("Aim", false);
        }

        public bool ReadyToShoot()
        {
            // Reads the current state on layer 0, so during a transition into aiming the weapon
            // still reads as not ready.
            return animator.GetCurrentAnimatorStateInfo(0).IsName("aiming");
        }

        public bool CanApplyZoomIn()
        {
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            return stateInfo.IsName("aiming") || stateInfo.IsName("aim");
        }

        public void Shoot()
        {
            animator.SetInteger("Shoot Reload", 0);
            animator.SetTrigger("Shoot");
        }


        public void ShowWeapon()
        {
            animator.SetBool("Visible", true);
        }

        public void HideWeapon()
        {
            animator.SetBool("Visible", false);
        }

        public void InformShootDone()
        {
            animator.SetInteger("Shoot Reload", -1);
        }

        public void UpdateAnimator(GameObject weapon)
        {
            foundAnimator = weapon.GetComponentInChildren<Animator>();
        }
    }
}
