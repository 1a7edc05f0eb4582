using HorseHotel.Events.Core;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.EventSystems;
using elbeRo.General;
using elbeRo.Localization;
using elbeRo.Localization.Localize;
using elbeRo.Pooling;
using elbeRo.Serialization;
using elbeRo.UI.UGUI;
using elbeRo.Utilities;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Coroutine = elbeRo.General.Coroutine;

namespace HorseHotel.UI.Dialogs
{
    /// <summary>
    /// Dialog that shows a timed message.
    /// </summary>
    [AddComponentMenu("HorseHotel/UI/Dialogs/UI: Tutorial Message")]
    public class UITutorialMessage : AbstractDialog<UITutorialMessage>
    {
        /// <summary>
        /// Text element that receives the current message, localized or as given.
        /// </summary>
        [SerializeField]
        [VerifyNotNull]
        private Text messageText;

        [SerializeField]
        [VerifyNotNull]
        private GameObject background;

        [SerializeField]
        [Header("Sound")]
        [VerifyNotNull]
        private AudioObject sound;

        // Container
        private class Message : IPoolObject
        {
            /// <summary>
            /// Messages are pooled objects, so every field is overwritten on Show and cleared in
            /// OnReturnedToPool.
            /// </summary>
            public string Text { get; set; }
            public float Time { get; set; }
            public bool Localize { get; set; }
            public bool PlaySound { get; set; }
            public Action Callback { get; set; }

            /// <summary>
            /// Clears every field so a reused message never carries the previous text or callback;
            /// Time -1 marks it as unset.
            /// </summary>
            public void OnReturnedToPool()
            {
                PlaySound = false;
                Time = -1f;
                Text = null;
                Localize = false;
                Callback = null;
            }
        }

        /// <summary>
        /// Pending messages in first-in, first-out order; UpdateQueue shows them one at a time.
        /// </summary>
        private readonly ListQueue<Message> messageQueue = new ListQueue<Message>();
        private Message currentMessage = null;

        private Coroutine updateQueueCoroutine = null;
        private Coroutine waitCoroutine = null;

        public bool QueueIsEmpty
        {
            get { return messageQueue.Count == 0; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Link the background click listener.
            UGUIEventListener.Get(this.background).onPointerClick += HandleBackgroundClicked;
        }

        /// <summary>
        /// Removes the listener added in OnEnable, so enabling again never adds a second
        /// subscription.
        /// </summary>
        private void OnDisable()
        {
            // Empty the current message.
            this.currentMessage = null;

            // Unlink the background click listener.
            UGUIEventListener.Get(this.background).onPointerClick -= HandleBackgroundClicked;
        }

        /// <summary>
        /// Makes the tutorial message visible, binding the messageText to its GameObject.
        /// </summary>
        /// <param name="messageText">The message.</param>
        /// <param name="localize">If true, localizes the text.</param>
        /// <param name="time">The amount of time until closed. 0 means it stays indefinitely.</param>
        /// <param name="playSound">If true, plays the tutorial sound.</param>
        /// <param name="cancelAll">If true, cancels all queued messages.</param>
        /// <param name="callback">The callback to use in case we need to know if the player has pressed on the message.</param>
        public void Show(string messageText, bool localize, float time = 3.0f, bool playSound = false, bool cancelAll = false, Action callback = null)
        {
            // Create the message.
            Message message = ObjectPoolManager.CreateObject<Message>((item) =>
                {
                    item.Text = messageText;
                    item.Time = time;
                    item.Localize = localize;
                    item.PlaySound = playSound;
                    item.Callback = callback;
                });

            // Cancel any message display.
            if (cancelAll)
            {
                // Killing the queue coroutine first stops it from taking further messages; Hide
                // then closes the message on screen, also one shown after the queue ran empty.
                if (this.updateQueueCoroutine != null)
                {
                    this.updateQueueCoroutine.KillCoroutine();
                }
                this.Hide();
                this.messageQueue.Clear();
            }

            // Add it to the queue.
            messageQueue.Enqueue(message);

            // Update the queue.
            if (updateQueueCoroutine == null)
            {
                // Only one queue coroutine runs at a time. The completion handler also runs when
                // the coroutine is killed, so the field is always cleared and the next Show starts
                // a fresh one.
                this.updateQueueCoroutine = Coroutine.Create(this.UpdateQueue());
                this.updateQueueCoroutine.OnJobComplete += (wasKilled) => { this.updateQueueCoroutine = null; };
            }
        }

        /// <summary>
        /// Hides the currently displayed message.
        /// </summary>
        public override bool Hide(Action onComplete = null)
        {
            // Stops the auto-hide timer so a manual hide is not followed by a second Hide when the
            // timer ends.
            if (this.waitCoroutine != null)
            {
                this.waitCoroutine.KillCoroutine();
                this.waitCoroutine = null;
            }

            return base.Hide(onComplete);
        }

        /// <summary>
        /// Cancels all messages (including the current one) immediately.
        /// </summary>
        public void CancelAllMessages()
        {
            // Hide immediately the message.
            if (this.isHiding == false)
            {
                Hide();
            }

            // Empty the queue.
            this.messageQueue.Clear();
        }

        protected override void UpdateDataInternal()
        {
            // Get the (localized) message text.
            this.messageText.text = currentMessage.Localize ? currentMessage.Text.Get() : currentMessage.Text;
        }

        /// <summary>
        /// Checks once per frame. A new message is shown only after the dialog object has gone
        /// inactive, so messages never overlap. The loop ends when the queue is empty.
        /// </summary>
        private IEnumerator UpdateQueue()
        {
            while (this.messageQueue.Count > 0)
            {
                if (this.cachedGameObject.activeSelf == false)
                {
                    // Grab the message.
                    this.currentMessage = this.messageQueue.Dequeue();

                    // Show
                    this.ShowInternal();

                    if (this.currentMessage.PlaySound)
                    {
                        AudioManager.Play(this.sound);
                    }

                    // Wait for the message time, until hide.
                    this.waitCoroutine = Coroutine.Create(this.WaitAndHide(this.currentMessage.Time));
                }
                yield return null;
            }
        }

        private IEnumerator WaitAndHide(float time)
        {
            // A time of zero or less keeps the message up until it is tapped or hidden.
            if (time <= 0f)
            {
                yield break;
            }
            yield return new WaitForSeconds(time);

            // Cleared before Hide so Hide does not try to kill the coroutine that is running it.
            this.waitCoroutine = null;
            this.Hide();
        }

        // Event handlers.
        private void HandleBackgroundClicked(GameObject go)
        {
            // Ignored while hiding, so a double tap cannot run the callback twice for the same
            // message.
            if (this.isHiding == false)
            {
                if (this.currentMessage.Callback != null)
                {
                    this.currentMessage.Callback();
                }

                this.Hide();
            }
        }

        protected override void HandleEscapeEvent()
        {
            // Escape goes through the same click path, so the callback and Hide run exactly as
            // they do on a tap.
            UGUIEventListener.Get(this.background).OnPointerClick(null);
        }
    }
}
