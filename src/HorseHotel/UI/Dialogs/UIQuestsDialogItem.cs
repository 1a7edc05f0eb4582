/*
 * One quest slot in the quests dialog. UpdateData does not apply a record at once: it waits until
 * the animator has finished its intro, has no transition running and has no pending In or Out
 * trigger. Only then does it show or hide the slot and fill it. A quest seen for the first time
 * triggers the "In" animation; one already visited goes straight to Idle. When the quest has
 * succeeded, the finish button plays "Out", asks LocalPlayer to finish the quest and, on success,
 * flies the credit reward to the HUD coin display.
 */
using HorseHotel.Extensions;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;
using HorseHotel.UI.Menus;
using HorseHotel.UI.Menus.UIHUDMenu;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.UI.Transition;
using elbeRo.UI.UGUI;
using UnityEngine;
using UnityEngine.UI;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Serialization;
using Coroutine = elbeRo.General.Coroutine;

namespace HorseHotel.UI.Dialogs
{
	/// <summary>
	/// UI Quests dialog item.
	/// </summary>
	[AddComponentMenu("HorseHotel/UI/Dialogs/UI: Quests Dialog Item")]
	public sealed class UIQuestsDialogItem : CachedMonoBehaviour, ITransitionContainer
	{
		#region Inspector Data

		[SerializeField, VerifyNotNull, Header("Buttons")] private GameObject finishQuestButton;

		[SerializeField, VerifyNotNull, Header("Texts")] private Text descriptionText;
		[SerializeField, VerifyNotNull] private Text valueText;
		[SerializeField, VerifyNotNull] private GameObject succeeded;
		[SerializeField, VerifyNotNull] private Text rewardCreditsText;

		[SerializeField, VerifyNotNull] private Image rewardImage;

		[SerializeField, VerifyNotNull, Header("Sound")] private AudioObject rewardAcceptSound;
		[SerializeField, VerifyNotNull] private AudioObject singleRewardSound;
		#endregion
		#region Private

		/// <summary>
		/// Filled on the first read of Transitions and kept afterwards. It includes components on
		/// inactive children.
		/// </summary>
		private AbstractTransition[] transitions;

		private Animator cachedAnimator;

		private Coroutine waitCoroutine;
		
		#endregion
		#region Public Properties

		public QuestRecord Quest { get; private set; }

		public AbstractTransition[] Transitions
		{
			get
			{
				if (transitions == null)
				{
					transitions = GetComponentsInChildren<AbstractTransition>(true);
				}
				return transitions;
			}
		}

		#endregion
		#region CachedMonoBehaviour Overrides

		protected override void Awake()
		{
			base.Awake();

			cachedAnimator = GetComponent<Animator>();
		}

		#endregion
		#region MonoBehaviour Overrides

		private void OnDisable()
		{
			// A pending refresh is dropped when the slot is disabled, and the animator is reset to
			// Idle so the slot is not left in the middle of a clip.
			if (waitCoroutine)
			{
				waitCoroutine.KillCoroutine();
				waitCoroutine = null;
			}
			cachedAnimator.Play("Idle");
		}

		#endregion
		#region Public

		public void UpdateData(QuestRecord questRecord)
		{
			// Only the newest record is applied. If two events arrive during one animation, the
			// first wait is killed and only the second record is shown.
			if (waitCoroutine)
			{
				waitCoroutine.KillCoroutine();
			}
			// GetBool on "In" and "Out" stays true until the animator consumes the trigger, so the
			// wait also covers a trigger that has been set but has not started.
			waitCoroutine = Coroutine.WaitWhile(() => cachedAnimator.GetCurrentAnimatorStateInfo(0).IsName("QuestItemIn") == true
                || cachedAnimator.IsInTransition(0)
                || cachedAnimator.GetBool("Out")
                || cachedAnimator.GetBool("In"),
			                                    () =>
			                                    {
				                                    waitCoroutine = null;
				                                    // The record's truth value decides both whether the
				                                    // slot is active and whether it is filled.
				                                    gameObject.SetActive(questRecord);
				                                    if (questRecord)
				                                    {
					                                    UpdateInternal(questRecord);
				                                    }
			                                    });
		}

		private void UpdateInternal(QuestRecord questRecord)
		{
			var goal = questRecord.Settings.GetGoal<AbstractQuestGoal>();
			QuestGoalRecord goalRecord;
			questRecord.TryGetGoalRecord(goal, out goalRecord);

			// Visited is read before it is set, so only the first display of a quest plays the
			// "In" trigger.
			var wasVisited = questRecord.Visited;
			questRecord.Visited = true;

			Quest = questRecord;

			var succeeded = Quest.GetIsSucceeded();
			if (!wasVisited)
			{
				cachedAnimator.SetTrigger("In");
			}
			else
			{
				cachedAnimator.Play("Idle");
			}
			
			// Removing before adding keeps exactly one subscription however often the slot is
			// refreshed. Removing a handler that is absent does nothing.
			UGUIEventListener.Get(finishQuestButton).onPointerClick -= HandleFinishQuestButtonClickEvent;
			UGUIEventListener.Get(finishQuestButton).onPointerClick += HandleFinishQuestButtonClickEvent;
			finishQuestButton.SetActive(succeeded);

			descriptionText.text = questRecord.GetLocalizedDescription();
			valueText.text = string.Format("{0}/{1}", goalRecord.Progress, goalRecord.Value);

			this.succeeded.SetActive(succeeded);

			rewardCreditsText.text = Quest.Settings.RewardCredits.ToCredits();
		}

		#endregion
		#region Private & Protected & Event Handlers

		private void HandleFinishQuestButtonClickEvent(GameObject button)
		{
			// The handler is removed first so a second tap cannot finish the same quest twice. The
			// next UpdateInternal adds it again.
			UGUIEventListener.Get(finishQuestButton).onPointerClick -= HandleFinishQuestButtonClickEvent;

			if (cachedAnimator)
			{
				cachedAnimator.SetTrigger("Out");
			}
			// The reward animation and sound run only if LocalPlayer accepts the finish.
			var success = LocalPlayer.Instance.FinishQuest(Quest);

			if (success)
			{

				var start = rewardImage.transform.position;
			
				var creditsTarget = AbstractMenuSingleton<UIHUDMenu>.Instance.CoinsDisplay.position;
				// The reward sprite flies from the slot's reward image to the HUD coin display,
				// labelled with the quest's credit amount. The coin display is highlighted when
				// the animation completes.
				Coroutine.Create(UICanvas.ShowItemsCollectMessage(rewardImage.sprite, Quest.Settings.RewardCredits, null, singleRewardSound, start, creditsTarget, 0.1f, () => 
				{
					AbstractMenuSingleton<UIHUDMenu>.Instance.HighlightCoinDisplay();
				}));

				AudioManager.Play(rewardAcceptSound);
			}
		}
		
		private void OnReturnedToPool()
		{
			// Drops the click handler and the quest reference so a pooled slot holds no old quest.
			UGUIEventListener.Get(finishQuestButton).onPointerClick -= HandleFinishQuestButtonClickEvent;
			Quest = null;
		}

		#endregion
	}
}
