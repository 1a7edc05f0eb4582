/*
 * Short popup for one quest's progress. Show stores the record and passes a completion callback to
 * ShowInternal. That callback plays the pop-up sound and schedules Hide after hideDelay seconds.
 * UpdateDataInternal fills the description and the progress/target text, shows the success marker,
 * and marks the quest as visited.
 */
using System;
using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.General;
using elbeRo.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Coroutine = elbeRo.General.Coroutine;

namespace HorseHotel.UI.Dialogs
{
	public sealed class UIQuestUpdateDialog : AbstractDialog<UIQuestUpdateDialog>
	{
		#region Inspector Data

		[SerializeField, VerifyNotNull, Header("Texts")] private Text descriptionText;
		[SerializeField, VerifyNotNull] private Text valueText;
		[SerializeField, VerifyNotNull] private GameObject succeededHook;
		[SerializeField, VerifyNotNull] private AudioObject popUpSound;

		/// <summary>
		/// Seconds from the completion callback to the automatic Hide, 3 by default.
		/// </summary>
		[SerializeField] private float hideDelay = 3f;

		#endregion
		#region Private

		private QuestRecord questRecord;
		
		#endregion
		#region Public

		public void Show(QuestRecord quest)
		{
			questRecord = quest;
			ShowInternal(null, () =>
			             {
				             AudioManager.Play(popUpSound);

				             Coroutine.WaitForSeconds(hideDelay, () => Hide());
			             });
		}
		
		#endregion
		#region AbstractDialog Overrides

		protected override void UpdateDataInternal()
		{
			var goal = questRecord.Settings.GetGoal<AbstractQuestGoal>();
			QuestGoalRecord goalRecord;
			questRecord.TryGetGoalRecord(goal, out goalRecord);

			// Marking the quest visited here means UIQuestsDialogItem later shows it in Idle
			// instead of playing its "In" animation.
			questRecord.Visited = true;

			var succeeded = questRecord.GetIsSucceeded();

			if (descriptionText)
			{
				descriptionText.text = questRecord.GetLocalizedDescription();
			}

			if (valueText)
			{
				// For example, progress 3 toward a goal value of 5 shows "3/5".
				valueText.text = string.Format("{0}/{1}", goalRecord.Progress, goalRecord.Value);
			}

			if (succeededHook)
			{
				succeededHook.SetActive(succeeded);
				
			}
		}
		
		#endregion
	}
}
