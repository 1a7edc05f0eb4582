/*
 * Quest list dialog that maps the local player's quests onto a fixed row of item slots. While
 * enabled, it listens for quest started, succeeded, finished and changed events and refreshes on
 * each one. Started and changed events also play a sound.
 */
using HorseHotel.Events.Quests;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Quests.Records;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.EventSystems;
using elbeRo.Singleton;
using UnityEngine;

namespace HorseHotel.UI.Dialogs
{
	/// <summary>
	/// UI quests dialog.
	/// </summary>
	[AddComponentMenu("HorseHotel/UI/Dialogs/UI: Quests Dialog")]
	public sealed class UIQuestsDialog : AbstractDialog<UIQuestsDialog>
	{
		#region Inspector Data

		/// <summary>
		/// Slot i shows the player's i-th quest, so the array length caps how many quests are
		/// visible.
		/// </summary>
		[SerializeField, VerifyContiguous] private UIQuestsDialogItem[] items;
		[SerializeField, VerifyNotNull, Header("Quest Sounds")] private AudioObject questStartedSound;
		[SerializeField, VerifyNotNull] private AudioObject questChangedSound;
		#endregion
		#region Public
		
		public void Show()
		{
			ShowInternal();
		}
		
		#endregion
		#region AbstractMonoBehaviourSingleton Overrides

		protected override void OnEnable()
		{
			base.OnEnable();

			// Listeners are added in OnEnable and removed in OnDisable, so a disabled dialog does
			// not react to quest events.
			EventSystem.Instance.AddListener<QuestStarted>(HandleQuestStartedEvent);
			EventSystem.Instance.AddListener<QuestSucceeded>(HandleQuestSucceededEvent);
			EventSystem.Instance.AddListener<QuestFinished>(HandleQuestFinishedEvent);
			EventSystem.Instance.AddListener<QuestChangedEvent>(HandleQuestChangedEvent);
		}

		private void OnDisable()
		{
			EventSystem.Instance.RemoveListener<QuestStarted>(HandleQuestStartedEvent);
			EventSystem.Instance.RemoveListener<QuestSucceeded>(HandleQuestSucceededEvent);
			EventSystem.Instance.RemoveListener<QuestFinished>(HandleQuestFinishedEvent);
			EventSystem.Instance.RemoveListener<QuestChangedEvent>(HandleQuestChangedEvent);
		}

		#endregion
		#region AbstractDialog Overrides

		protected override void UpdateDataInternal()
		{
			// A snapshot of the quests is taken once per refresh. With 5 slots and 3 quests, slots
			// 0 to 2 get quests 0 to 2 and slots 3 and 4 get null, which hides them. Quests beyond
			// the slot count are not shown.
			QuestRecord[] quests = LocalPlayer.Instance.Record.Quests.ToArray();
			for (int i = 0; i < this.items.Length; i++)
			{
				QuestRecord questRecord = null;
				if (quests.Length > i)
				{
					questRecord = quests[i];
				}
				this.items[i].UpdateData(questRecord);
			}
		}

		#endregion
		#region Private & Protected & Event Handlers

		private void HandleQuestStartedEvent(QuestStarted @event)
		{
			UpdateData();
			AudioManager.Play(questStartedSound);
		}

		private void HandleQuestSucceededEvent(QuestSucceeded @event)
		{
			UpdateData();
		}

		private void HandleQuestFinishedEvent(QuestFinished @event)
		{
			UpdateData();
		}

		private void HandleQuestChangedEvent(QuestChangedEvent @event)
		{
			UpdateData();
			AudioManager.Play(questChangedSound);
		}

		#endregion
	}
}
