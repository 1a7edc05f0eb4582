using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Player;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
    /// <summary>
    /// Ends a played minigame on the horse: spends its energy cost, feeds the treat (if one is
    /// given), adds the attribute reward and shows the attribute's change in the result dialog.
    /// Finished when the dialog has hidden again.
    /// </summary>
    [AddComponentMenu("HorseHotel/Minigame/Apply Minigame Result")]
    public sealed class ApplyMinigameResult : AbstractAction
    {
        [SerializeField]
        private InstanceParameter horse;

        /// <summary>
        /// The rewarded attribute; with a treat, the treat's attribute instead.
        /// </summary>
        [SerializeField]
        private HorseAttributeType attributeType;

        [SerializeField]
        private IntParameter attributeReward;

        [SerializeField]
        private IntParameter energyCost;

        [SerializeField]
        private ObjectParameter treatItem;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            HorseRecord record = horse.Value as HorseRecord;
            ItemSettings treat = treatItem.Value as ItemSettings;
            HorseAttributeType type = treat ? treat.GetComponent<HorseAttributeComponent>().AttributeType : attributeType;
            HorseAttribute attribute = record.Attributes.GetAttribute(type);
            int from = attribute.Value;

            record.Attributes.GetAttribute(HorseAttributeType.Energy).Value -= energyCost.Value;
            if (treat)
            {
                LocalPlayer.Instance.GiveTreat(record, LocalPlayer.Instance.FindFirstItem(e => e.ItemSettingsId == treat.Id));
            }
            attribute.Value += attributeReward.Value;

            IsFinished = false;
            UIMinigameResultDialog.Instance.Show(record, type, from, attribute.Value);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (!IsFinished && UIMinigameResultDialog.Instance.IsHiding)
            {
                IsFinished = true;
            }
        }
    }
}
