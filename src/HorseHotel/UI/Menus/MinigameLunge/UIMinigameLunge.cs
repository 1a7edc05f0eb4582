/*
 * Shows the lunge minigame's trick prompts. For each input of a LungeTrickSettings,
 * DisplayCurrentLungeTrick instantiates a UILungeTrickInputSignifier under the container and
 * attaches it to the matching bone of the horse. Every live signifier is tracked in a list: a
 * signifier's own destroy callback removes it from the list and returns it to GameObjectPool, and
 * the back button returns any that remain before setting the "BackButton" trigger. The escape key
 * goes through the back button's click.
 */
using HorseHotel.GameLogic.Minigames;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Input;
using elbeRo.Pooling;
using elbeRo.StateMachine;
using elbeRo.UI.UGUI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Minigames.Lunge;
using HorseHotel.GameLogic.Horses.Dressage;

namespace HorseHotel.UI.Menus.MinigameLunge
{
    [AddComponentMenu("HorseHotel/UI/Menus/MinigameLunge/UI: MinigameLunge")]
    public class UIMinigameLunge : AbstractMenuSingleton<UIMinigameLunge>
    {
        #region Editor Fields
        [VerifyNotNull]
        [SerializeField]
        [Header("Buttons")]
        private GameObject backButton;

        [SerializeField]
        private GameObject signifierPrefab;
        
        [SerializeField]
        private GameObject signifierContainer;
        #endregion

        /// <summary>
        /// Signifiers currently on screen, kept so the back button can remove any still waiting for
        /// input.
        /// </summary>
        private List<GameObject> signifiers = new List<GameObject>();

        // ------------------------------------------------
        // [UNITY] AWAKE()
        // ------------------------------------------------
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Subscribed here and removed in OnDisable, so the handler is attached once for each
            // showing of the menu.
            UGUIEventListener.Get(backButton).onPointerClick += HandleBackButtonClickEvent;
        }


        private void OnDisable()
        {
            UGUIEventListener.Get(backButton).onPointerClick -= HandleBackButtonClickEvent;
        }

        // ------------------------------------------------
        // [UI] HANDLE EVENT: ESCAPE
        // ------------------------------------------------
        protected override void HandleEscapeEvent()
        {
            base.HandleEscapeEvent();

            // Send click through to button so that Magic UI manager doesn't have to deal with this
            UGUIEventListener.Get(backButton).OnPointerClick();
        }


        // ------------------------------------------------
        // [UI] HANDLE EVENT: BUTTON CLICK
        // ------------------------------------------------
        private void HandleBackButtonClickEvent(GameObject go)
        {
            if (MinigameRuntimeManager.Current)
            {
                var stateMachine = MinigameRuntimeManager.Current.Controller as StateMachineController;

                // Returns every remaining signifier and empties the list before setting the
                // trigger.
                if (signifiers != null)
                {
                    for (int i = 0; i < signifiers.Count; i++)
                    {
                        GameObjectPool.ReturnToPool(signifiers[i]);
                    }

                    signifiers.Clear();
                }

                stateMachine.SetTrigger("BackButton");
            }
        }

        public void DisplayCurrentLungeTrick(AbstractHorseAgent agent, LungeTrickSettings trick, System.Action<UILungeTrickInputSignifier, float> successCallback)
        {
            // Maps each body part type to the first bone listed for it; later entries with the
            // same type are ignored.
            var cachedBones = new Dictionary<BodyPartType, Transform>();
            for (var i = 0; i < agent.BodyParts.Count; i++)
            {
                var bodyPart = agent.BodyParts[i];
                if (!cachedBones.ContainsKey(bodyPart.bodyPartType))
                {
                    cachedBones.Add(bodyPart.bodyPartType, bodyPart.bone);
                }
            }

            // Every input's bodyPartType must be in the map, or the lookup below throws
            // KeyNotFoundException. One signifier is made per input, so a trick with three inputs
            // shows three circles, each with its own window.
            for(var i = 0; i < trick.Inputs.Count; i++)
            {
                var input = trick.Inputs[i];
                var signifier = Instantiate(signifierPrefab, signifierContainer.transform, false);

                signifiers.Add(signifier);

                var script = signifier.GetComponent<UILungeTrickInputSignifier>();
                script.StartInputCircle(trick, input, cachedBones[input.bodyPartType], instance =>
                {
                    // Removes the signifier from the tracking list before returning it, so the
                    // back button cannot return it a second time.
                    signifiers.Remove(instance.cachedGameObject);
                    GameObjectPool.ReturnToPool(instance.cachedGameObject);
                }, (instance, precision) =>
                {
                    // Hits and timeouts alike are forwarded to the caller's callback.
                    successCallback(instance, precision);
                });
            }
        }
    }
}
