/*
 * Draws an animated hint finger over the UI, either tapping on a target or swiping from one object
 * to another. Both show methods map world centers into this dialog's rect. They also cancel any
 * earlier swipe coroutine, tween and auto-hide timer before starting, so an old animation or timer
 * cannot disturb the new hint. LateUpdate hides the dialog once the target is gone, and Hide
 * cancels the same coroutines and tweens before the base hide.
 */
using System;
using UnityEngine;
using elbeRo.General;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using System.Collections;
using Coroutine = elbeRo.General.Coroutine;

namespace HorseHotel.UI.Dialogs
{
	[AddComponentMenu( "HorseHotel/UI/Dialogs/UI: Tutorial Finger" )]
	public sealed class UITutorialFinger : AbstractDialog<UITutorialFinger>
	{
		[SerializeField, VerifyNotNull]
		private GameObject finger = null;

		[SerializeField, VerifyNotNull]
		private ParticleSystem effect = null;

		[SerializeField, VerifyNotNull]
		private GameObject indicator = null;

		private GameObject currentTarget;

		private Coroutine hideCoroutine;

		private Animator fingerAnimator;
		/// <summary>
		/// Falls back to a lazy lookup in case the animator is needed before OnAwake has cached it.
		/// </summary>
		private Animator FingerAnimator
		{
			get
			{
				if (fingerAnimator == null)
				{
					fingerAnimator = finger.GetComponent<Animator>();
				}
				return fingerAnimator;
			}
		}

		private int tapHash;
		private int swipeStartHash;
		private int swipeEndHash;

		protected override void OnAwake()
		{
			base.OnAwake();

			tapHash			= Animator.StringToHash("Tap");
			swipeStartHash	= Animator.StringToHash("SwipeStart");
			swipeEndHash	= Animator.StringToHash("SwipeRelease");
			fingerAnimator	= finger.GetComponent<Animator>();
		}

		/// <summary>
		/// Each time the dialog is enabled, the indicator and particle effect start switched off.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();

			indicator.SetActive(false);
			effect.gameObject.SetActive( false );
		}

		private void LateUpdate()
		{
			// Unity's null check also catches a destroyed target, so the hint closes by itself
			// when its object disappears.
			if ( !currentTarget )
			{
				if (!IsHiding)
				{
					Hide();
				}
			}
		}

		/// <summary>
		/// A time of zero or less keeps the finger until Hide is called. A null target stores null
		/// and shows nothing, and LateUpdate then hides the dialog.
		/// </summary>
		public void Show( GameObject target, float angle = 34.0f ,float time = -1f )
		{
			currentTarget = target;
			if ( target ) 
			{
				// A running swipe and its tween are stopped, so they cannot move the finger off the target.
				CancelSwipeAnimation();
				var startPos = currentTarget.GetWorldCenter().WorldToPointOnRectTransform( currentTarget.layer, cachedRectTransform );
				finger.transform.position = startPos;


				FingerAnimator.SetTrigger( tapHash );
				finger.transform.rotation = Quaternion.Euler( 0, 0, angle );

				// The earlier timer is killed, so a re-show is not closed by the previous hint's
				// countdown.
				if (hideCoroutine != null)
				{
					hideCoroutine.KillCoroutine();
					hideCoroutine = null;
				}

				if ( time > 0 )
				{
					hideCoroutine = Coroutine.WaitForSeconds(time, () =>
						{
							Hide();
						});
				}

				ShowInternal();
			}
		}

		/// <summary>
		/// iterations −1 repeats the swipe until it is cancelled. useTargetCenter picks the
		/// target's world center or its transform position as the end point.
		/// </summary>
		public void ShowSwipe( GameObject start, GameObject target, float angle = 34.0f, float time = -1f, int iterations = -1, bool useTargetCenter = true)
		{
			currentTarget = target;

			finger.transform.rotation = Quaternion.Euler( 0, 0, angle );
			var startPos = start.GetWorldCenter().WorldToPointOnRectTransform( start.layer, cachedRectTransform );
			var endPos = Vector3.zero;
			if (useTargetCenter)
			{
				endPos = target.GetWorldCenter().WorldToPointOnRectTransform( target.layer, cachedRectTransform );
			}
			else
			{
				endPos = target.transform.position.WorldToPointOnRectTransform( target.layer, cachedRectTransform );
			}
			finger.transform.position = startPos;

			CancelSwipeAnimation();

			if (hideCoroutine != null)
			{
				hideCoroutine.KillCoroutine();
				hideCoroutine = null;
			}

			ShowInternal();

			if ( start && target ) 
			{
				swipeRoutine = Coroutine.Create( SwipeInternal( startPos, endPos, time, iterations ) );
			}
		}


		private Coroutine swipeRoutine;
		private GoTween fingerTween;

		/// <summary>
		/// One cycle takes time + 2 seconds: 0.5 s release, 0.5 s press, then a wait of time + 1 s
		/// covering the tween. With time = 1, that is 3 seconds per cycle.
		/// </summary>
		private IEnumerator SwipeInternal(Vector3 startPos, Vector3 endPos, float time, int iterations)
		{
			var spline = new GoSpline(
				new Vector3[]
				{
					startPos,
					endPos
				});

			var remaining = iterations;
			// remaining counts down to -1. With iterations = 2 the swipe plays 3 times, with 0 once.
			while (iterations == -1 || remaining >= 0)
			{
				if (iterations >= 0)
				{
					remaining--;
				}
				finger.transform.position = startPos;
				FingerAnimator.SetTrigger( swipeEndHash );
				yield return new WaitForSeconds( 0.5f );

				FingerAnimator.SetTrigger( swipeStartHash );
				yield return new WaitForSeconds( 0.5f );

				// Moves the finger along a two-point path from start to end over time seconds, and
				// triggers the release animation when it arrives.
				fingerTween = Go.to( finger.transform, time, 
					new GoTweenConfig().positionPath(spline).onComplete( t=>
					{
						FingerAnimator.SetTrigger( swipeEndHash );
					})
				);
				yield return new WaitForSeconds(time + 1f);
			}
		}

		/// <summary>
		/// Kills both the coroutine and every tween on the finger transform; stopping only the
		/// coroutine would leave a running tween moving the finger.
		/// </summary>
		public void CancelSwipeAnimation()
		{
			if (swipeRoutine != null)
			{
				swipeRoutine.KillCoroutine();
				swipeRoutine = null;
			}

			if (fingerTween != null)
			{
				Go.killAllTweensWithTarget(finger.transform);
				fingerTween = null;
			}
		}
	
		protected override void UpdateDataInternal ()
		{
		}

		public override bool Hide (Action onComplete = null)
		{
			if (hideCoroutine != null)
			{
				hideCoroutine.KillCoroutine();
				hideCoroutine = null;
			}

			CancelSwipeAnimation();

			return base.Hide (onComplete);
		}

		protected override void PerformDefaultAction ()
		{
		}
	}
}
