/*
 * Tracks a horse over one jump obstacle. GetCurrentZone sorts the horse's z position into
 * pre-jump, jump-off and post-jump bands measured from the obstacle, scales the jump button and
 * starts the jump animation on entering the jump-off band. Past the post-jump band the obstacle
 * becomes Passed, and without a counted click it plays the fail animation, effect and sounds. The
 * click handler, subscribed only while enabled, counts a click only while the last computed zone
 * is not None.
 */
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.UI.Menus;
using HorseHotel.UI.Menus.MinigameJumping;
using UnityEngine;
using elbeRo.Attributes;
using elbeRo.General;
using elbeRo.UI.UGUI;
using elbeRo.Audio;

namespace HorseHotel.GameLogic.World.Buildings
{
	[AddComponentMenu("HorseHotel/GameLogic/World/Buildings/Jumping Obstacle")]
	public class JumpingObstacle : CachedMonoBehaviour
	{
		#region Properties

		public ObstacleState ObstacleState
		{
			get { return obstacleState; }
			set{ obstacleState = value; }
		}

		public Rect PreJumpZone
		{
			get { return preJumpZone; }
			set { preJumpZone = value; }
		}

		public Rect JumpOffZone
		{
			get { return jumpOffZone; }
			set { jumpOffZone = value; }
		}

		public Rect PostJumpZone
		{
			get { return postJumpZone; }
			set { postJumpZone = value; }
		}
		public Animator FailAnimator
		{
			get { return animator; }
		}

		public bool HasFailed
		{
			get { return hasFailed; }
		}
		#endregion

		#region Fields

		[SerializeField]
		private ObstacleState obstacleState;

		[SerializeField]
		private Animator animator;

		[SerializeField] 
		[StringPopup("Jump_Typ1_High","Jump_Typ1_Low", "Jump_Typ2_High","Jump_Typ2_Low","Jump_Typ3_High")]
		private string jumpAnimationTrigger;

		[SerializeField]
		private ParticleSystem failEffect = null;

		/// <summary>
		/// Only yMin and yMax are used, as offsets along world z from the obstacle, flipped by the
		/// sign of its forward z.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private Rect preJumpZone;

		[SerializeField]
		[HideInInspector]
		private Rect jumpOffZone;

		[SerializeField]
		[HideInInspector]
		private Rect postJumpZone;

		[SerializeField] 
		private AudioObject failSound;
		[SerializeField]
		private AudioObject obstacleFailSound;

		[SerializeField] 
		private AudioObject successSound;


		private ObstacleZone currentZone;
		private bool jumpButtonWasClicked;
		private bool hasFailed;

		#endregion

		#region Unity callbacks
		protected override void OnEnable()
		{
			base.OnEnable();

			failEffect.Stop();

			// Uses += so several obstacles can listen to one button; OnDisable removes it, so
			// re-enabling adds no second subscription.
			UGUIEventListener.Get(AbstractMenuSingleton<UIMinigameJumping>.Instance.JumpButton).onPointerClick += HandleJumpButtonClicked;
		}

		private void OnDisable()
		{
			UGUIEventListener.Get(AbstractMenuSingleton<UIMinigameJumping>.Instance.JumpButton).onPointerClick  -= HandleJumpButtonClicked;
		}

		#endregion
		public ObstacleZone GetCurrentZone(Vector3 horsePosition)
		{
			// Once passed, the obstacle reports None at once and skips all zone and button
			// updates.
			if (obstacleState == ObstacleState.Passed)
			{
				currentZone = ObstacleZone.None;
				return ObstacleZone.None;
			}

			if (IsContained(horsePosition, preJumpZone))
			{
				if (currentZone != ObstacleZone.PreJump)
				{
					currentZone = ObstacleZone.PreJump;
				}
				LerpUIJumpButtonScale(horsePosition, preJumpZone, true);
			}
			else if (IsContained(horsePosition, jumpOffZone))
			{
				if (currentZone != ObstacleZone.JumpOff)
				{
					// Runs only on entering the band, so the jump animation starts once per entry;
					// it expects the minigame target to be a HorseController.
					var horse = MinigameRuntimeManager.Current.Target as HorseController;
					horse.Agent.TriggerAnimation(jumpAnimationTrigger, -1);

					currentZone = ObstacleZone.JumpOff;
				}
				AbstractMenuSingleton<UIMinigameJumping>.Instance.SetJumpButtonScale(1.0f);
			}
			else if (IsContained(horsePosition, postJumpZone))
			{
				if (currentZone != ObstacleZone.PostJump)
				{
					currentZone = ObstacleZone.PostJump;
				}
				LerpUIJumpButtonScale(horsePosition, postJumpZone, false);
			}
			else
			{
				// Passing is judged against the far edge of the post-jump band and only in the
				// Current state, which this class never sets itself.
				if (obstacleState == ObstacleState.Current
					&& horsePosition.z >= transform.position.z + (postJumpZone.yMax * Mathf.Sign(transform.forward.z)))
				{
					currentZone = ObstacleZone.None;
					obstacleState = ObstacleState.Passed;
					AbstractMenuSingleton<UIMinigameJumping>.Instance.SetJumpButtonScale(AbstractMenuSingleton<UIMinigameJumping>.Instance.MaxRectScale);
					// hasFailed stops the fail effects from repeating, and a counted click
					// suppresses them.
					if (!jumpButtonWasClicked && !hasFailed)
					{
						animator.SetTrigger("Fail");
						hasFailed = true;
						failEffect.Play();
						AudioManager.Play(failSound);
						AudioManager.Play(obstacleFailSound);
					}
						
				}
				else
				{
					
					AbstractMenuSingleton<UIMinigameJumping>.Instance.SetJumpButtonScale(AbstractMenuSingleton<UIMinigameJumping>.Instance.MaxRectScale);

					currentZone = ObstacleZone.None;
				}
			}

			return currentZone;
		}

		private void LerpUIJumpButtonScale(Vector3 horsePosition, Rect zone, bool increaseScale)
		{
			// With increaseScale the button goes from 1 at the yMin end to MaxRectScale at the
			// yMax end, otherwise the reverse. For example, MaxRectScale 2, startZ 8, endZ 5 and
			// horse z 6.5 give ratio 0.5 and scale 1.5.
			float min = !increaseScale ? AbstractMenuSingleton<UIMinigameJumping>.Instance.MaxRectScale : 1.0f;
			float max = increaseScale ? AbstractMenuSingleton<UIMinigameJumping>.Instance.MaxRectScale : 1.0f;
			float startZ = transform.position.z + zone.yMin * Mathf.Sign(transform.forward.z);
			float endZ = transform.position.z + zone.yMax * Mathf.Sign(transform.forward.z);
			float ratio = Mathf.Abs((horsePosition.z - startZ) / (endZ - startZ));
			AbstractMenuSingleton<UIMinigameJumping>.Instance.SetJumpButtonScale(Mathf.Lerp(min, max, ratio));
		}

		private bool IsContained(Vector3 horsePosition, Rect zone)
		{
			float first = transform.position.z + zone.yMin * Mathf.Sign(transform.forward.z);
			float second = transform.position.z + zone.yMax * Mathf.Sign(transform.forward.z);

			// The yMin end is the upper bound and the yMax end the lower. For example, obstacle z
			// 10, negative forward z, yMin 2 and yMax 5 give first 8 and second 5, so z from 5 to
			// 8 is inside.
			return horsePosition.z <= first && horsePosition.z >= second;
		}

		private void HandleJumpButtonClicked(GameObject go)
		{
			// A click while no band is active is ignored and records nothing.
			if (currentZone != ObstacleZone.None)
			{
				jumpButtonWasClicked = true;

				AudioManager.Play(successSound);
				Debug.Log("Success Sound ");
			}
		}
	}
}
