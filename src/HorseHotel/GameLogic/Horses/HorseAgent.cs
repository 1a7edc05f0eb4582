/*
 * Plays animations on the spawned horse through its Animator, hides its sleep effect, and passes
 * taps on the horse to its controller. HorseController's constructor sets Controller, so taps that
 * arrive before that link exist do nothing.
 */
using HorseHotel.GameLogic.Agent;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// The horse in the scene: animates through its Animator and passes taps to its controller.
    /// </summary>
    [AddComponentMenu("HorseHotel/GameLogic/Horses/HorseAgent")]
    public class HorseAgent : AbstractHorseAgent
    {
        /// <summary>
        /// The brush zones in the order body, mane, face, tail.
        /// </summary>
        [SerializeField]
        private GameObject[] brushMinigameColliders = new GameObject[4];

        [SerializeField]
        private GameObject sleepEffect;

        /// <summary>
        /// This field is not serialized; the Animator property fills it the first time it is used.
        /// </summary>
        private UnityEngine.Animator cachedAnimator;

        public GameObject[] BrushMinigameColliders
        {
            get { return brushMinigameColliders; }
        }

        private UnityEngine.Animator Animator
        {
            get
            {
                // Unity's null check also treats a destroyed Animator as missing. While none is
                // found, every access runs GetComponentInChildren again, which searches this
                // object and its children.
                if (!cachedAnimator)
                {
                    cachedAnimator = GetComponentInChildren<UnityEngine.Animator>();
                }

                return cachedAnimator;
            }
        }

        public override void TriggerAnimation(string trigger, int index = -1)
        {
            // If the hierarchy has no Animator, animation requests are dropped without error.
            if (Animator)
            {
                Animator.SetTrigger(trigger);
            }
        }

        public override void PlayAnimation(string name, int index = -1)
        {
            if (Animator)
            {
                Animator.Play(name);
            }
        }

        public override void CleanUpSleepEffect()
        {
            if (sleepEffect)
            {
                sleepEffect.SetActive(false);
            }
        }

        public override void HandleClickEvent(PointerEventData eventData)
        {
            // If Controller is null or not an AbstractAgentController, the cast gives null and the
            // tap is ignored. For a horse, HorseController.TryInteraction opens the close-up
            // minigame.
            AbstractAgentController controller = Controller as AbstractAgentController;
            if (controller)
            {
                controller.TryInteraction(this);
            }
        }
    }
}
