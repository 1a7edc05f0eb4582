/*
 * Runs the daily spin: each Show draws reward items from the configured reward setups, shuffles
 * them and, on update, hands them with radius and colors to the spinning wheel. Closing through
 * the default action is blocked while the wheel is spinning. When the wheel stops it reports
 * daily-spin quest progress, plays a success effect at the reported position with a sound, hides
 * this dialog and opens the reward dialog with the chosen item.
 */
using elbeRo.AssetVerifier.Attributes;
using UnityEngine;

using ItemDropList = elbeRo.Math.WeightedRandomList<HorseHotel.GameLogic.Items.WeightedRandomItemSettings>;
using ItemSettings = HorseHotel.GameLogic.Items.ItemSettings;

using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.Pooling;
using HorseHotel.GameLogic.Player;
using System.Collections.Generic;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Quests;
using HorseHotel.GameLogic.Quests.Goals;

namespace HorseHotel.UI.Dialogs {
    [AddComponentMenu("HorseHotel/UI/Dialogs/UI: DailySpin Dialog")]
	public sealed class UIDailySpinDialog : AbstractDialog<UIDailySpinDialog> {
        [System.Serializable]
        public class RewardSetup {
            /// <summary>
            /// Number of draws this setup adds to the wheel on each Show.
            /// </summary>
            [SerializeField] public int count = 1;
            [SerializeField, VerifyContiguous] public List<WeightedRandomItemSettings> collectibles = new List<WeightedRandomItemSettings>();
        }

        [SerializeField, HideInInspector, VerifyContiguous, VerifyNotNullOrEmpty] RewardSetup[] rewards;

        [SerializeField, VerifyNotNull] UISpinningWheel wheel = null;
        [SerializeField, VerifyNotNull] GameObject successEffect = null;
        [SerializeField, VerifyNotNull] AudioObject successAudio = null;

        [SerializeField] Color32[] colors = null;
        [SerializeField] float radius = 10f;

        List<ItemSettings> items = new List<ItemSettings>();

        #region Unity Methods

        protected override void OnAwake() {
            base.OnAwake();

            wheel.OnFinishedSpin += HandleFinishedWheelSpinEvent;
        }

        #endregion

        #region Dialog Methods

        public void Show() {
            items.Clear();
            for (int i = 0; i < rewards.Length; i++) {
                RewardSetup reward = rewards[i];
                // A fresh list per setup on each Show, so entries removed by earlier draws are
                // available again next time; two setups with counts 3 and 2 give five wheel
                // entries.
                ItemDropList itemDropList = new ItemDropList(reward.collectibles);
                
                for (int q = 0; q < reward.count; q++) {
                    ItemSettings item = itemDropList.GetAndRemoveItem(Random.value).ItemSettings;
                    items.Add(item);
                }
            }

            // Shuffled so the entries drawn from one setup do not sit next to each other in setup
            // order.
            items.Shuffle();
            ShowInternal();
        }

        protected override void UpdateDataInternal() {
            wheel.Initialize(items, radius, colors);
        }

        protected override void PerformDefaultAction() {
            // Ignored while the wheel spins, so the default action cannot close the dialog
            // mid-spin.
            if (!wheel.IsSpinning) {
                base.PerformDefaultAction();
            }
        }

        #endregion

        void HandleFinishedWheelSpinEvent(Vector3 position, ItemSettings item) {
            QuestManager.ReportQuestProgress(QuestProgress.Create<PlayerGoal>(1)
                .AddParameter("player", LocalPlayer.Instance)
                .AddParameter("trigger", PlayerGoal.TriggerType.DailySpin));

            GameObjectPool.Instantiate(successEffect, cachedTransform, position);
            AudioManager.Play(successAudio);
            // The dialog hides before the reward dialog is shown with the item the wheel landed
            // on.
            this.Hide();

            UIRewardDialog.Instance.Show(item);
        }
	}
}
