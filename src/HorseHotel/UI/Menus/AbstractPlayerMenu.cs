/*
 * Shared base for player-facing menus that keeps the credits, days and quest indicators in step
 * with the local player. Listeners for player and quest events are added in OnEnable and removed
 * in OnDisable, so the display reacts only while the menu is enabled. Credit changes are animated
 * by a single count-up coroutine that writes through CurrentCredits, while days are written
 * directly. Quest events toggle the new and succeeded indicators from the record and play a
 * matching particle effect and sound.
 */
using HorseHotel.Events.Player;
using HorseHotel.Events.Quests;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Player;
using HorseHotel.UI.Dialogs;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Singleton;
using elbeRo.UI.UGUI;
using elbeRo.UI.Window;
using elbeRo.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Coroutine = elbeRo.General.Coroutine;

namespace HorseHotel.UI.Menus
{
    /// <summary>
    /// T is the concrete menu type, passed on so each derived menu gets its own static Instance.
    /// </summary>
    public abstract class AbstractPlayerMenu<T> : AbstractMenuSingleton<T> where T : Menu
    {
        [SerializeField]
        [VerifyNotNull]
        [Header("Quest Data")]
        private GameObject questSucceededIndicator;

        [SerializeField]
        [VerifyNotNull]
        private GameObject newQuestIndicator;

        [SerializeField]
        [VerifyNotNull]
        private GameObject questButton;

        [SerializeField]
        [VerifyNotNull]
        [Header("Player Data")]
        private Text daysText;

        [SerializeField]
        [VerifyNotNull]
        private Text creditsText;

        [SerializeField]
        [VerifyNotNull]
        private Text treatNumberText;

        [SerializeField]
        [VerifyNotNull]
        private Text foodNumberText;

        [SerializeField]
        [VerifyNotNull]
        [Header("Sounds")]
        private AudioObject questChangedSound;

        [SerializeField]
        [VerifyNotNull]
        private AudioObject questSucceededSound;

        [SerializeField]
        [VerifyNotNull]
        private AudioObject questStartedSound;

        [SerializeField]
        [VerifyNotNull]
        [Header("Effects")]
        private ParticleSystem questChangedEffect;

        [SerializeField]
        [VerifyNotNull]
        private ParticleSystem questSucceededEffect;

        [SerializeField]
        [VerifyNotNull]
        private ParticleSystem questStartedEffect;

        [SerializeField]
        [VerifyNotNull]
        private ParticleSystem creditsChangedEffect;

        [SerializeField]
        [VerifyNotNull]
        [Header("Images")]
        private Image foodImage;

        [SerializeField]
        [VerifyNotNull]
        private Image treatImage;

        /// <summary>
        /// The stored value is what is on screen, which lags the record during a count-up
        /// animation; it is also the starting point of the next count.
        /// </summary>
        public int CurrentCredits
        {
            get
            {
                return this.lastCredits;
            }
            set
            {
                this.lastCredits = value;
                // The text is skipped when its reference is unassigned or destroyed, while
                // lastCredits is still updated.
                if (this.creditsText)
                {
                    this.creditsText.text = value.ToCredits();
                }
            }
        }

        private int lastCredits;
        /// <summary>
        /// Holds the running count-up so a newer credit change can stop it; null when none is
        /// running.
        /// </summary>
        private Coroutine countCreditsCoroutine;

        /// <summary>
        /// Returns the RectTransform of the object carrying the credits particle effect, not of the
        /// credits text.
        /// </summary>
        public RectTransform CoinsDisplay
        {
            get
            {
                return this.creditsChangedEffect.GetComponent<RectTransform>();
            }
        }

        public Image TreatImage
        {
            get { return this.treatImage; }
            set { this.treatImage = value; }
        }

        public Image FoodImage
        {
            get { return this.foodImage; }
        }

        public Text TreatNumberText
        {
            get { return this.treatNumberText; }
        }

        public Text FoodNumberText
        {
            get { return this.foodNumberText; }
        }

        #region Overrides
        protected override void Awake()
        {
            // The quest button click below is registered once in Awake rather than per enable, so
            // OnDisable does not remove it.
            base.Awake();

            // Link the click for the quest button.
            UGUIEventListener.Get(questButton).onPointerClick += HandleQuestButtonClickEvent;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Link the events.
            EventSystem.Instance.AddListener<PlayerRecordEvent>(HandlePlayerRecordEvent);
            // Each AddListener here is matched by a RemoveListener in OnDisable; dropping either
            // side would leave duplicate or stale handlers after re-enabling.
            EventSystem.Instance.AddListener<QuestStarted>(HandleQuestStartedEvent);
            EventSystem.Instance.AddListener<QuestChangedEvent>(HandleQuestChangedEvent);
            EventSystem.Instance.AddListener<QuestSucceeded>(HandleQuestSucceededEvent);
            EventSystem.Instance.AddListener<PlayerInitializedEvent>(HandlePlayerInitializedEvent);

            // Update the UI.
            newQuestIndicator.SetActive(LocalPlayer.Instance.Record && LocalPlayer.Instance.Record.HasNewQuests());
            // The Record truth test comes first, so before a record exists both indicators are
            // hidden instead of querying it.
            questSucceededIndicator.SetActive(LocalPlayer.Instance.Record && LocalPlayer.Instance.Record.HasSucceededQuests());

            // Update the displayed values.
            UpdateAllProperties();
        }

        protected virtual void OnDisable()
        {
            // Unlink the events.
            EventSystem.Instance.RemoveListener<QuestSucceeded>(HandleQuestSucceededEvent);
            EventSystem.Instance.RemoveListener<QuestStarted>(HandleQuestStartedEvent);
            EventSystem.Instance.RemoveListener<QuestChangedEvent>(HandleQuestChangedEvent);
            EventSystem.Instance.RemoveListener<PlayerRecordEvent>(HandlePlayerRecordEvent);
            // Removal order differs from registration order, which does not matter since each
            // handler is removed by its event type.
            EventSystem.Instance.RemoveListener<PlayerInitializedEvent>(HandlePlayerInitializedEvent);
        }
        #endregion

        // Updates all the UI properties.
        protected void UpdateAllProperties()
        {
            // Before initialization nothing is written; HandlePlayerInitializedEvent calls this
            // again once the player is ready.
            if (LocalPlayer.Instance.IsInitialized)
            {
                this.CurrentCredits = LocalPlayer.Instance.Record.Credits;
                this.daysText.text = LocalPlayer.Instance.Record.Days.ToString();
            }
        }

        // Updates the UI properties when the language is changed.
        private void OnLocalize()
        {
            // Reuses UpdateAllProperties, so credits and days are rewritten with their current
            // formatting.
            UpdateAllProperties();
        }

        #region Event Handlers
        // Event handler for the player's record event.
        protected virtual void HandlePlayerRecordEvent(PlayerRecordEvent @event)
        {
            // Events for other players are ignored.
            if (@event.Player == LocalPlayer.Instance)
            {
                // Update the money.
                if ((@event.Type & PlayerRecordEvent.RecordChangeType.Credits) == PlayerRecordEvent.RecordChangeType.Credits)
                {
                    // Only one count runs at a time: the previous one is stopped before a new one
                    // starts, and its partial value stays in lastCredits.
                    if (this.countCreditsCoroutine != null)
                    {
                        this.countCreditsCoroutine.KillCoroutine();
                        this.countCreditsCoroutine = null;
                    }

                    // Update.
                    this.countCreditsCoroutine = CounterUtility.StartCountUpTime(this.lastCredits, @event.Player.Record.Credits, 2f, 0.0f, (i) =>
                        {
                            // Each step goes through CurrentCredits; if an earlier count from 100
                            // to 300 was stopped at 180, this count starts at 180 rather than 100,
                            // so the display never jumps back.
                            this.CurrentCredits = i;
                        });
                }

                // Update the days.
                if ((@event.Type & PlayerRecordEvent.RecordChangeType.Days) == PlayerRecordEvent.RecordChangeType.Days)
                {
                    // Days change without animation; an event can carry both flags, so credits and
                    // days may update from the same event.
                    this.daysText.text = @event.Player.Record.Days.ToString();
                }
            }
        }

        // Event handler for the player's initialize event.
        private void HandlePlayerInitializedEvent(PlayerInitializedEvent @event)
        {
            // Fills in the values that OnEnable skipped while the player was not yet initialized,
            // then refreshes both quest indicators.
            UpdateAllProperties();

            // Update the new quest.
            this.newQuestIndicator.SetActive(LocalPlayer.Instance.Record.HasNewQuests());
            this.questSucceededIndicator.SetActive(LocalPlayer.Instance.Record.HasSucceededQuests());
        }

        // Event handler for the click event for the quest button.
        private void HandleQuestButtonClickEvent(GameObject button)
        {
            MonoBehaviourSingleton<UIQuestsDialog>.Instance.Show();
        }

        // Event handler for the quest started event.
        private void HandleQuestStartedEvent(QuestStarted @event)
        {
            // Toogle the new quest.
            this.newQuestIndicator.SetActive(LocalPlayer.Instance.Record.HasNewQuests());

            // Play the cool effects.
            this.questStartedEffect.Emit(1);

            // Play the sound.
            AudioManager.Play(this.questStartedSound, null);
        }

        // Event handler for the quest succeeded event.
        private void HandleQuestSucceededEvent(QuestSucceeded @event)
        {
            // Toogle the indicators.
            this.questSucceededIndicator.SetActive(LocalPlayer.Instance.Record.HasSucceededQuests());

            // Play the cool effects.
            this.questSucceededEffect.Emit(1);

            // Play the sound.
            AudioManager.Play(this.questSucceededSound, null);
        }

        // Event handler for the quest changed event.
        private void HandleQuestChangedEvent(QuestChangedEvent @event)
        {
            // Toogle the indicators.
            this.questSucceededIndicator.SetActive(LocalPlayer.Instance.Record.HasSucceededQuests());
            // A change may affect either state, so both indicators are recomputed, unlike the
            // started and succeeded handlers, which refresh one each.
            this.newQuestIndicator.SetActive(LocalPlayer.Instance.Record.HasNewQuests());

            // Play the cool effects.
            this.questChangedEffect.PlayOneShot(true);

            // Play the sound.
            AudioManager.Play(this.questChangedSound, null);
        }

        #endregion

        public void HighlightCollect(ItemRecord itemRecord)
        {
            // Only items whose settings carry a CoinComponent highlight the coin display; other
            // items do nothing.
            if (itemRecord.ItemSettings.GetComponent<CoinComponent>())
            {
                HighlightCoinDisplay();
            }
        }

        public void HighlightCoinDisplay()
        {
            // Emits a single particle from the credits effect.
            creditsChangedEffect.Emit(1);
        }
    }
}
