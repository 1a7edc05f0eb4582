using HorseHotel.GameLogic.Horses;
using elbeRo.Singleton;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
    /// <summary>
    /// Changes one attribute of the horse by amount × factor (rounded; e.g. a reward times the score,
    /// or an energy cost times -1) and shows the change in the result dialog; finishes when the
    /// dialog has hidden itself.
    /// </summary>
    [AddComponentMenu("HorseHotel/Minigame/Apply Minigame Result")]
    public sealed class ApplyMinigameResult : AbstractAction
    {
        [SerializeField]
        private InstanceParameter horse;

        [SerializeField]
        private HorseAttributeType attribute;

        [SerializeField]
        private IntParameter amount;

        [SerializeField]
        private FloatParameter factor;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            HorseRecord record = (HorseRecord)horse.Value;
            HorseAttribute horseAttribute = record.Attributes.GetAttribute(attribute);
            int from = horseAttribute.Value;
            horseAttribute.Value += Mathf.RoundToInt(amount.Value * factor.Value);

            IsFinished = false;
            MonoBehaviourSingleton<UIMinigameResultDialog>.Instance.Show(record, attribute, from, horseAttribute.Value);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            IsFinished = MonoBehaviourSingleton<UIMinigameResultDialog>.Instance.IsHiding;
        }
    }
}
