using System.Collections;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
    /// <summary>
    /// Writes how many items the collection (a list or queue) holds, e.g. the tricks left to play.
    /// </summary>
    [AddComponentMenu("HorseHotel/Minigame/Get Collection Count")]
    public sealed class GetCollectionCount : AbstractAction
    {
        [SerializeField]
        private InstanceParameter collection;

        [SerializeField]
        private IntParameter count;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            count.Value = ((ICollection)collection.Value).Count;
        }
    }
}
