/*
 * Lets an animator state tell the weapon that a shot has finished: on entering or exiting the
 * state, the mode chosen for that transition decides whether PlayerWeaponAnimator.InformShootDone
 * is called.
 */
using UnityEngine;
using System;

namespace Gameplay.Player
{
	public class WeaponAnimatorInformer : StateMachineBehaviour
	{
		public enum InformMode
		{
			NONE,
			SHOOT_DONE
		}
		
		public InformMode informOnEnter = InformMode.NONE;
		public InformMode informOnExit = InformMode.NONE;
		
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Inform(animator, informOnEnter);
		}

		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Inform(animator, informOnExit);
		}
		
		private void Inform(Animator animator, InformMode mode)
		{
			// The lookup runs on every transition, so a missing parent component throws even when
			// the mode is NONE.
			var weaponAnimator = animator.gameObject.GetComponentInParent<PlayerWeaponAnimator>();
			if (weaponAnimator == null)
				throw new Exception("Couldn't find PlayerWeaponAnimator!");
			
			if (mode == InformMode.SHOOT_DONE)
			{
				weaponAnimator.InformShootDone();
			}
		}
	}
}
