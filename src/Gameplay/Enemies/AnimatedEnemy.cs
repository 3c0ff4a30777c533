/*
 * Adds animated endings to an Enemy. On a fatal hit or at the end of its path it triggers an
 * Animator state, waits a set time, then disposes of itself or its child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Enemies
{
public class AnimatedEnemy : Enemy
{
	[Header("Enemy Animation Settings")]
	public float hideAnimDuration = 1.0f;
	public float dieAnimDuration = 5.0f;

	private Animator animator;

	public bool isWindmillArm = false;

	void Awake()
	{
		// The first Animator in the children is cached here and used by all three coroutines.
		animator = gameObject.GetComponentInChildren<Animator>();
	}

	protected override void OnSpawn()
	{
		base.OnSpawn();
	}

	protected override void OnHit()
	{
		base.OnHit();

		if (isDead) {
			// isWindmillArm takes priority, so an arm hides and disposes its child even when
			// addRigidbodyOnDeath is set. A rigidbody death instead disables the body Animator.
			if (!addRigidbodyOnDeath && !isWindmillArm)
			{
				StartCoroutine(DieAndDisappear());
			} else if (isWindmillArm) {
				StartCoroutine(HideAndDestroyShield());
			} else {
				Animator bodyAnimator = gameObject.GetComponentInChildren<Animator>();

				if (bodyAnimator != null)
				{
					bodyAnimator.enabled = false;
				}
			}
		}
	}

	protected override void OnPathEnd()
	{
		StartCoroutine(HideAndDisappear());
	}

	private IEnumerator HideAndDestroyShield()
	{
		animator.SetTrigger("Hide");

		yield return new WaitForSeconds(hideAnimDuration);

		DisposeChild();
	}

	private IEnumerator DieAndDisappear()
	{
		animator.SetTrigger("Die");

		yield return new WaitForSeconds(dieAnimDuration);

		Dispose();
	}

	private IEnumerator HideAndDisappear()
	{
		animator.SetTrigger("Hide");

		yield return new WaitForSeconds(hideAnimDuration);

		Dispose();
	}
}
}
