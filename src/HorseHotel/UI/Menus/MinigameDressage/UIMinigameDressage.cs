/*
 * Drives the on-screen part of the dressage minigame. While enabled it listens for
 * DressageTrickEvent messages: on Start it shows the trick's gesture icon and loops a particle
 * trail along the gesture path as a drawing hint, and on Success or Fail it swaps the trick's
 * number for a check or cross mark. While a trick is in progress, Update moves a second particle
 * trail under the player's pointer or touch. The back button and the escape key both end in a
 * "BackButton" trigger on the running minigame's state machine, and OnDisable restores the icon
 * and marks for the next session.
 */
using HorseHotel.GameLogic.Horses.Dressage;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.Events.Minigame;
using HorseHotel.PlayerCharacter;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Input;
using elbeRo.StateMachine;
using elbeRo.UI.UGUI;
using elbeRo.UI.UGUI.MajorAssets;
using elbeRo.UI.Transition;
using OneDollar;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Gesture = OneDollar.Gesture;
using HorseHotel.GameLogic;
using System;
using Distributions.Math;
using Random = UnityEngine.Random;
using Coroutine = elbeRo.General.Coroutine;
using elbeRo.Audio;
using HorseHotel.Input;

namespace HorseHotel.UI.Menus.MinigameDressage
{
    [AddComponentMenu("HorseHotel/UI/Menus/MinigameDressage/UI: MinigameDressage")]
    public class UIMinigameDressage : AbstractMenuSingleton<UIMinigameDressage>
    {
        #region Editor Fields
        [VerifyNotNull]
        [SerializeField]
        [Header("Buttons")]
        private GameObject backButton;

        [SerializeField]
        private Image gestureIcon;

        [SerializeField]
        [Header("Particle Trails")]
        private ParticleSystem gestureTrail;
        [SerializeField]
        private ParticleSystem inputTrail;

        /// <summary>
        /// Passed to SerializedGesture.GetPath as the scale of the preview path, limited to 0.1–1
        /// in the inspector.
        /// </summary>
        [SerializeField]
        [Range(0.1f, 1f)]
        float gestureTrailScale;

        /// <summary>
        /// Seconds the preview tween takes for one pass along the gesture path, not counting the
        /// one-second pause after each pass.
        /// </summary>
        [SerializeField]
        [Range(0.1f, 5f)]
        float gestureTrailDuration;

        [SerializeField]
        private GoEaseType easeType;


        /// <summary>
        /// trickIds, trickCheckMarks and trickCrossMarks are indexed in parallel by
        /// DressageTrickEvent.TrickCount, so each list needs an entry for every trick number the
        /// minigame can report.
        /// </summary>
        [SerializeField]
        [Header("Trick Icons")]
        private List<Text> trickIds;

        [SerializeField]
        private List<Image> trickCheckMarks;
        [SerializeField]
        private List<Image> trickCrossMarks;
        #endregion

        /// <summary>
        /// The looping preview tween, kept so StopDrawingGesturePreview can destroy it; null when
        /// no preview is running.
        /// </summary>
        private GoTween trailTween;

        /// <summary>
        /// Set only while a trick is in progress; Update ignores pointer input entirely while it is
        /// false.
        /// </summary>
        private bool allowDrawingInput = false;
        private ParticleSystem.EmissionModule inputEmission;
        /// <summary>
        /// hasInput is this frame's pointer state and hadInput the previous frame's; comparing the
        /// two detects the frame on which a press begins.
        /// </summary>
        private bool hasInput = false;
        private bool hadInput = false;



        // ------------------------------------------------
        // [UNITY] AWAKE()
        // ------------------------------------------------
        protected override void Awake()
        {
            base.Awake();

            UGUIEventListener.Get(backButton).onPointerClick += HandleBackButtonClickEvent;

            inputEmission = inputTrail.emission;
        }


        protected override void OnEnable()
        {
            base.OnEnable();

            // Added here and removed in OnDisable, so trick events are handled only while the menu
            // is shown.
            EventSystem.Instance.AddListener<DressageTrickEvent>(HandleDressageTrickEvent);
        }


        private void OnDisable()
        {
            EventSystem.Instance.RemoveListener<DressageTrickEvent>(HandleDressageTrickEvent);

            // Hides the icon and all marks and shows every trick number again, so the next opening
            // starts with no results shown.
            gestureIcon.enabled = false;

            trickCheckMarks.ForEach(e =>
            {
                e.gameObject.SetActive(false);
            });

            trickCrossMarks.ForEach(e =>
            {
                e.gameObject.SetActive(false);
            });

            trickIds.ForEach(e =>
            {
                e.gameObject.SetActive(true);
            });
        }


        protected override void Update()
        {
            base.Update();

            if (allowDrawingInput)
            {
                hasInput = elbeRo.Input.InputHelper.IsInputAvailable();
                // On the first frame of a press the trail is reset at the pointer instead of moved
                // there. For example, after releasing in one corner and pressing in the opposite
                // one, ResetTrail places the trail with emission off, so no particles streak
                // across the screen.
                if (hasInput && ! hadInput)
                {
                    var inputScreenPosition = elbeRo.Input.InputHelper.GetInputScreenPosition();
                    ResetTrail(inputScreenPosition);
                }
                else if (hasInput)
                {
                    var inputScreenPosition = elbeRo.Input.InputHelper.GetInputScreenPosition();

                    UpdateTrail(inputScreenPosition);
                }

                hadInput = hasInput;
            }
        }

        private void UpdateTrail(Vector3 screenPosition)
        {
            // Converts the screen point to a world position on this menu's RectTransform so the
            // trail sits under the pointer on the canvas.
            inputTrail.transform.position = cachedRectTransform.ScreenPointToWorldPoint(screenPosition);
        }

        private void ResetTrail(Vector3 screenPosition)
        {
            // Emission is switched off and the object deactivated before the move and both are
            // restored afterwards, so the jump to the new point emits nothing.
            inputTrail.gameObject.SetActive(false);
            inputTrail.EnableEmission(false);

            UpdateTrail(screenPosition);
            inputTrail.EnableEmission(true);
            inputTrail.gameObject.SetActive(true);
        }

        // ------------------------------------------------
        // [UI] HANDLE EVENT: ESCAPE
        // ------------------------------------------------
        protected override void HandleEscapeEvent()
        {
            base.HandleEscapeEvent();

            // Send click through to button so that Magic UI manager doesn't have to deal with this.
            UGUIEventListener.Get(backButton).OnPointerClick();
        }


        // ------------------------------------------------
        // [UI] HANDLE EVENT: BUTTON CLICK
        // ------------------------------------------------
        private void HandleBackButtonClickEvent(GameObject go)
        {
            // Does nothing when no minigame is running; otherwise the controller is expected to be
            // a StateMachineController that reacts to the "BackButton" trigger.
            if(MinigameRuntimeManager.Current)
            {
                var stateMachine = MinigameRuntimeManager.Current.Controller as StateMachineController;

                stateMachine.SetTrigger("BackButton");
            }
        }

        // ------------------------------------------------
        // [EVENT] HANDLE EVENT: DRESSAGE TRICK EVENT
        // ------------------------------------------------
        private void HandleDressageTrickEvent(DressageTrickEvent e)
        {
            switch(e.EventType)
            {
                case DressageTrickEvent.DressageTrickEventType.Finished:
                    gestureIcon.enabled = false;
                    break;

                case DressageTrickEvent.DressageTrickEventType.Success:
                    // Success and Fail both replace the number at index TrickCount with a mark and
                    // stop the preview and the pointer trail.
                    trickCheckMarks[e.TrickCount].gameObject.SetActive(true);
                    trickIds[e.TrickCount].gameObject.SetActive(false);
                    StopDrawingGesturePreview();
                    break;

                case DressageTrickEvent.DressageTrickEventType.Fail:
                    trickCrossMarks[e.TrickCount].gameObject.SetActive(true);
                    trickIds[e.TrickCount].gameObject.SetActive(false);
                    StopDrawingGesturePreview();
                    break;

                // A new trick has started
                case DressageTrickEvent.DressageTrickEventType.Start:
                    gestureIcon.enabled = true;
                    gestureIcon.sprite = e.Trick.GestureIcon;
                    StartDrawingGesturePreview(e.Trick.Gesture);
                    break;

                default:
                    break;
            }
        }

        // ------------------------------------------------
        // [GESTURE] DRAW GESTURE PREVIEW
        // ------------------------------------------------
        private void StartDrawingGesturePreview(SerializedGesture gesture)
        {
            var path = gesture.GetPath(gestureTrailScale, GetComponentInParent<CanvasScaler>());

            var spline = new GoSpline(path, true);

            // Destroys any earlier preview first; because StopDrawingGesturePreview clears
            // allowDrawingInput, the flag is set again afterwards so the player can draw this
            // trick.
            StopDrawingGesturePreview();
            allowDrawingInput = true;

            var emission = gestureTrail.emission;
            // Emission starts off so that nothing is emitted while the tween places the trail at
            // the first point of the path.
            emission.enabled = false;

            GoTweenConfig c = new GoTweenConfig()
                .setEaseType(this.easeType)
                .localPositionPath(spline, false)
                .onIterationStart((tween) =>
                {
                    // Emission turns back on one frame after each pass starts, after the trail has
                    // jumped back to the start of the path, so that jump leaves no line of
                    // particles.
                    Coroutine.WaitForEndOfFrame(() =>
                    {
                        emission.enabled = true;
                    });
                })
                .onIterationEnd((tween) =>
                {
                    // Each pass ends by stopping emission and pausing the tween for one second
                    // before it plays again.
                    emission.enabled = false;
                    tween.pause();

                    // wait 1 second
                    Coroutine.WaitForSeconds(1, () =>
                    {
                        if (tween != null)
                            tween.play();
                    });
                    
                });
            // RestartFromBeginning with iterations -1 loops the preview with no end until
            // StopDrawingGesturePreview destroys the tween.
            c.loopType = GoLoopType.RestartFromBeginning;
            c.iterations = -1;

            trailTween = Go.to(gestureTrail.transform, gestureTrailDuration, c);
        }

        private void StopDrawingGesturePreview()
        {
            // Turns off drawing, the pointer trail's emission and the preview tween; runs on every
            // Success or Fail event and before each new preview starts.
            allowDrawingInput = false;

            var emission = inputTrail.emission;
            emission.enabled = false;

            if (trailTween != null)
            {
                trailTween.destroy();
                trailTween = null;
            }
        }
    }
}
