/*
 * Tests the framework layer under the game: the event system with pooled events, the state-machine
 * runtime, coroutines, audio categories and pooled audio, pooled effects, localization, touch
 * input and swipes, the snapping scroll rect, math and weighted random helpers, an animator
 * behaviour, asset-bundle loads and social logins. Time moves forward only through
 * EngineHost.Tick, called by the Tick helper, or through the harness's "wait" command, so each
 * test decides exactly how many frames pass. TimedLoad provides an asset-bundle load whose
 * completion depends only on Time.time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using elbeRo.Animation.Animator.StateMachineBehaviours;
using elbeRo.Audio;
using elbeRo.EffectSystem;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Input;
using elbeRo.Localization;
using elbeRo.Math;
using elbeRo.Platform.Social;
using elbeRo.Pooling;
using elbeRo.StateMachine;
using elbeRo.StateMachine.Parameters;
using elbeRo.UI.UGUI;
using HorseHotel.GameLogic.Items;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Coroutine = elbeRo.General.Coroutine;

namespace HorseHotel.Tests
{
    /// <summary>A load that is done at a given time.</summary>
    public class TimedLoad : AssetBundleLoadAssetOperation
    {
        public float doneAt;
        public UnityEngine.Object asset;
        /// <summary>
        /// Reports that it is still loading until Time.time reaches doneAt, and GetAsset gives null
        /// before then, so only a caller that waits gets the asset.
        /// </summary>
        public override bool Update() { return !IsDone(); }
        public override bool IsDone() { return Time.time >= doneAt; }
        public override T GetAsset<T>() { return IsDone() ? asset as T : null; }
    }

    public class FrameworkTests : GameHarness
    {
        /// <summary>
        /// Advances the engine by a number of fixed steps of dt seconds, 1/30 s by default;
        /// Tick(20), for example, is about 0.67 s.
        /// </summary>
        private static void Tick(int frames = 1, float dt = 1f / 30f)
        {
            for (int i = 0; i < frames; i++)
            {
                EngineHost.Tick(dt);
            }
        }

        private static AudioObjectComponent Playing(string id)
        {
            // Searches the audio components under AudioManager for the one whose current audio
            // object has this name; null when none plays it. The Unity object test also treats a
            // destroyed object as absent.
            return AudioManager.Instance.GetComponentsInChildren<AudioObjectComponent>()
                .FirstOrDefault(a => a.CurrentAudioObject && a.CurrentAudioObject.Name == id);
        }

        [Fact]
        public void EventsReachTheListenersOfTheirTypeAndGoBackToThePool()
        {
            var keys = new List<string>();
            int reachability = 0;
            EventSystem.EventDelegate<PlayerPrefsEvent> onPrefs = e => keys.Add(e.Key);
            EventSystem.EventDelegate<NetworkReachabilityEvent> onReach = e => reachability++;
            EventSystem.Instance.AddListener(onPrefs);
            EventSystem.Instance.AddListener(onReach);

            // SendEvent takes an initializer that fills the event before it reaches the listeners.
            EventSystem.Instance.SendEvent<PlayerPrefsEvent>(e => e.Key = "Volume");
            EventSystem.Instance.RemoveListener(onPrefs);
            // Sent after onPrefs is removed, so "Later" must not reach keys.
            EventSystem.Instance.SendEvent<PlayerPrefsEvent>(e => e.Key = "Later");
            // Created from the pool after both sends; its Key must be null, so a pooled event
            // never comes back still holding "Later" or "Volume".
            PlayerPrefsEvent reused = ObjectPoolManager.CreateObject<PlayerPrefsEvent>(null);
            EventSystem.Instance.RemoveListener(onReach);

            Assert.Equal(new[] { "Volume" }, keys);
            Assert.Equal(0, reachability);
            Assert.Null(reused.Key);
        }

        [Fact]
        public void GraphRunsTriggerNestedExitAndAnyStateTransitions()
        {
            var asset = Resources.Load<StateMachineController>("Tests/StateMachine");
            var runtime = new StateMachineRuntime(asset);
            StateMachineController c = runtime.Controller;
            // Reads an int parameter of this runtime's controller; the graph's states count their
            // entries in such parameters.
            Func<string, int> count = n => c.GetParameter<IntParameter>(n).Value;
            runtime.Start(null);
            Assert.Equal("A", runtime.CurrentState.UniqueName);
            runtime.Update();
            Assert.Equal("A", runtime.CurrentState.UniqueName);

            c.SetTrigger("Go");
            runtime.Update();
            Assert.Equal("S1", runtime.CurrentState.UniqueName);
            // The trigger is a bool parameter that is reset once its transition has fired.
            Assert.False(c.GetParameter<BoolParameter>("Go").Value);
            c.GetParameter<BoolParameter>("Leave").Value = true;
            runtime.Update();
            Assert.Equal("B", runtime.CurrentState.UniqueName);
            c.SetTrigger("Reset");
            runtime.Update();
            Assert.Equal("A", runtime.CurrentState.UniqueName);
            // A was entered twice, at Start and after Reset, while S1 and B were entered once
            // each.
            Assert.Equal(new[] { 2, 1, 1 }, new[] { count("EnterA"), count("EnterS1"), count("EnterB") });
            // A new runtime on the same asset starts at 0, so entry counts are not shared between
            // runtimes.
            Assert.Equal(0, new StateMachineRuntime(asset).Controller.GetParameter<IntParameter>("EnterA").Value);

            // Sub's any-state exit (source graph, no destination) leaves Sub through the root's Sub -> B.
            c.SetTrigger("Exit");
            runtime.Update();
            Assert.Equal("B", runtime.CurrentState.UniqueName);
            var users = new List<UnityEngine.Object>();
            // In this graph, state B is the only object that uses the parameter EnterB.
            c.StateMachine.CollectObjectsUsingParameter("EnterB", users);
            Assert.Equal(new[] { "B" }, users.Select(u => u.name));
        }

        [Fact]
        public void CoroutinesReportEndAndKill()
        {
            var results = new List<bool>();
            int steps = 0;
            // The callback receives true when a coroutine ends by itself and false when it is
            // killed. 202 is the short coroutine's two steps plus the long one's two steps of 100
            // each before KillCoroutine.
            Coroutine.Create(Steps(2, () => steps++), true, results.Add);
            Coroutine killed = Coroutine.Create(Steps(100, () => steps += 100), true, results.Add);
            Tick(2);
            killed.KillCoroutine();
            Tick(3);

            Assert.Equal(new[] { true, false }, results);
            Assert.Equal(202, steps);
            Assert.False(killed.IsRunning);
        }

        /// <summary>
        /// Calls step once per frame, count times in all, yielding null between calls.
        /// </summary>
        private static IEnumerator Steps(int count, Action step)
        {
            for (int i = 0; i < count; i++)
            {
                step();
                yield return null;
            }
        }

        [Fact]
        public void DayCycleDucksTheMusicAndPlaysTheNightSoundInItsCategory()
        {
            PlaySkippingTheTutorial();
            Input("click cycleDayButton");
            Assert.True(IsShown("UIDayCycleDialog"));
            Input("wait 0.3");

            AudioObjectComponent night = Playing("nightAudio");
            Assert.True(night.IsPlaying);
            // The music is ducked while the night plays, yet the call with false still gives 1, so
            // the ducking is kept apart from the category's set volume.
            Assert.True(AudioManager.GetVolume(AudioManager.musicCategoryId) < 0.9f);
            Assert.Equal(1f, AudioManager.GetVolume(AudioManager.musicCategoryId, false));
            AudioSource source = night.GetComponent<AudioSource>();
            // Setting and muting the sfx category reaches the night source already playing, which
            // shows that it plays in that category.
            AudioManager.SetVolume(AudioManager.sfxCategoryId, 0.5f);
            AudioManager.Mute(AudioManager.sfxCategoryId, true);
            Assert.Equal(0.5f, source.volume);
            Assert.True(source.mute);

            // After another 1.5 s the day cycle has moved on to the mission dialog, the night
            // sound is gone and the music is no longer ducked.
            Input("wait 1.5");
            Assert.True(IsShown("UIMissionStartDialog"));
            Assert.Null(Playing("nightAudio"));
            Assert.Equal(1f, AudioManager.GetVolume(AudioManager.musicCategoryId));
        }

        [Fact]
        public void AReusedOrRestartedAudioComponentFollowsItsVolumeAndNewClips()
        {
            AudioObjectComponent first = AudioManager.Play("coinSound");
            // 20 ticks give the coin sound about 0.67 s; Assert.Same below requires that its
            // component be back in the pool and handed out again.
            Tick(20);
            AudioObjectComponent second = AudioManager.Play("coinSound");
            Tick(2);
            AudioManager.SetVolume(AudioManager.sfxCategoryId, 0.25f);

            Assert.Same(first, second);
            Assert.Equal(0.25f, second.GetComponent<AudioSource>().volume);

            // Picking in sequence: the next object on the reused component has fewer clips.
            Tick(20);
            Assert.Same(first, AudioManager.Play(Resources.Load<AudioObject>("Tests/PickedSound")));
            Tick(20);
            Assert.Same(first, AudioManager.Play(Resources.Load<AudioObject>("Tests/PickedSoundOnce")));
            Tick(2);
            // Play called directly on a component that is still playing must restart it with the
            // new object and keep it active.
            first.Play(Resources.Load<AudioObject>("Tests/PickedSound"), null);
            Tick(2);
            Assert.True(first.gameObject.activeSelf);
        }

        [Fact]
        public void AudioStartsAtItsRandomStartTime()
        {
            AudioObjectComponent sound = AudioManager.Play(Resources.Load<AudioObject>("Tests/RandomStart"));
            // The asserted range allows the 0.02 s of two 0.01 s ticks past a start at 0.5 s.
            Tick(2, 0.01f);

            Assert.InRange(sound.GetComponent<AudioSource>().time, 0.5f, 0.52f);
        }

        [Fact]
        public void EffectsPlayByNameOnPooledObjects()
        {
            EffectComponent first = EffectManager.Play("Sparkle");
            Tick(2);
            EffectComponent second = EffectManager.Play("Sparkle");
            // first is stopped after second was taken, so third reuses first's object while second
            // is still playing.
            first.Stop();
            Tick(2);
            EffectComponent third = EffectManager.Play("Sparkle");
            Tick(2);

            Assert.Null(EffectManager.Play("NoEffect"));
            Assert.Same(first, third);
            Assert.NotSame(second, third);
            ParticleSystem secondParticles = second.GetComponentInChildren<ParticleSystem>();
            Assert.True(secondParticles != null && secondParticles.isPlaying);
            // 40 ticks, about 1.3 s, let second finish and deactivate its pooled object.
            Tick(40);
            Assert.False(second.gameObject.activeSelf);
        }

        [Fact]
        public void ALoopedEffectPlaysUntilStopped()
        {
            EffectComponent effect = EffectManager.Play(Resources.Load<EffectSettings>("Tests/LoopedEffect"));
            // After 60 ticks, or 2 s, a looped effect must still be playing.
            Tick(60);

            Assert.True(effect.IsPlaying);
            // Stop on a playing effect returns true and deactivates its object at once.
            Assert.True(effect.Stop());
            Assert.False(effect.gameObject.activeSelf);
        }

        [Fact]
        public void ASequenceKeepsOnlyItsCurrentPartUnderTheEffect()
        {
            EffectComponent effect = EffectManager.Play(Resources.Load<EffectSettings>("Tests/SequenceEffect"));
            Tick(20);

            // After 20 ticks only the clone of PartB remains a child, so earlier parts are removed
            // once the sequence moves on.
            Assert.Equal(new[] { "PartB(Clone)" }, effect.transform.Cast<Transform>().Select(t => t.name));
            Assert.False(effect.GetComponentInChildren<ParticleSystem>().isPlaying);
        }

        [Fact]
        public void AReusedOrRestartedEffectPlaysItsNewSettings()
        {
            EffectComponent effect = EffectManager.Play(Resources.Load<EffectSettings>("Tests/PickedEffect"));
            Tick(30);
            Assert.Same(effect, EffectManager.Play(Resources.Load<EffectSettings>("Tests/PickedEffectOnce")));
            Tick(2);
            effect.Play(Resources.Load<EffectSettings>("Tests/PickedEffect"), null);
            Tick(2);

            Assert.True(effect.gameObject.activeSelf);
            Assert.NotSame(effect, EffectManager.Play("Sparkle"));
        }

        [Fact]
        public void LocalizerTranslatesPicksRandomIdsAndTellsTheMenus()
        {
            Input("click playButton");
            Input("wait 1");
            Text credits = Screen("HUD").GetComponentsInChildren<Text>(true).Single(t => t.name == "creditsText");
            // The credits text is made stale so the test can see that a change of language makes
            // the menus refresh it.
            credits.text = "stale";
            try
            {
                Localizer.CurrentLanguage = "German";
                Assert.Equal("Aufgaben", Localizer.Get("Quests.Headline"));
                Assert.Equal("Days", Localizer.Get("Days"));
                Assert.NotEqual("stale", credits.text);
            }
            finally
            {
                Localizer.CurrentLanguage = "English";
            }
            Assert.Equal("Quests", Localizer.Get("Quests.Headline"));
            // A missing key comes back as the key itself.
            Assert.Equal("Missing.Key", Localizer.Get("Missing.Key"));
            Assert.Contains("German", Localizer.Languages);
            // The lower-case prefix still finds ids that begin with "Horse.Name.Female.", so the
            // prefix match ignores case.
            Assert.StartsWith("Horse.Name.Female.", Localizer.GetRandomLocaID("horse.name.female"));
            Assert.Null(Localizer.GetRandomLocaID("Nothing.Like.This"));
        }

        [Fact]
        public void InputHelperAndSwipesFollowTheTouch()
        {
            var started = new List<Vector2>();
            var updated = new List<Vector2>();
            var ended = new List<Vector2>();
            SwipeManager swipes = SwipeManager.Instance;
            swipes.OnSwipeStart += s => started.Add(s.Position);
            swipes.OnSwipeUpdate += s => updated.Add(s.Velocity);
            swipes.OnSwipeEnd += s => ended.Add(s.Position);

            foreach (float x in new[] { 100f, 110f, 140f })
            {
                // Finger 3 begins at x 100, then moves to 110 and 140, one tick each.
                EngineHost.SetTouches(new Touch { fingerId = 3, position = new Vector2(x, 50f), phase = x == 100f ? TouchPhase.Began : TouchPhase.Moved });
                Tick();
            }
            Assert.Equal(new Vector3(140f, 50f, 0f), InputHelper.GetInputScreenPosition());
            // Setting no touches lifts the finger, which ends the swipe at its last position,
            // 140,50.
            EngineHost.SetTouches();
            Tick();

            // The swipe starts on the first move, at 110, and each update reports the move since
            // the last frame: 110 - 100 = 10, then 140 - 110 = 30.
            Assert.Equal(new[] { new Vector2(110f, 50f) }, started);
            Assert.Equal(new[] { new Vector2(10f, 0f), new Vector2(30f, 0f) }, updated);
            Assert.Equal(new[] { new Vector2(140f, 50f) }, ended);
            Assert.Equal(0, SwipeManager.swipeCount);
        }

        [Fact]
        public void SnapScrollRectSnapsAFlingToAPageOnceItSlowsDown()
        {
            var go = new GameObject("Pages");
            // Kept inactive while it is built, so the private fields can be set by reflection
            // before the SnapScrollRect is enabled.
            go.SetActive(false);
            go.AddComponent<RectTransform>();
            var content = new GameObject("Content").AddComponent<RectTransform>();
            content.SetParent(go.transform, false);
            for (int i = 0; i < 4; i++)
            {
                new GameObject("Page" + i).AddComponent<RectTransform>().SetParent(content, false);
            }
            var scroll = go.AddComponent<SnapScrollRect>();
            scroll.content = content;
            scroll.horizontal = false;
            // The private fields are set by reflection: pages 300 apart on each axis, and 50 as
            // the velocity below which the snap begins.
            typeof(SnapScrollRect).GetField("snapIntervall", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(scroll, new Vector2(300f, 300f));
            typeof(SnapScrollRect).GetField("snapVelocity", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(scroll, 50f);
            go.SetActive(true);
            Vector2 snapped = new Vector2(1f, 1f);
            scroll.onSnapFinished = index => snapped = index;

            // The drag moves down the screen from y 900 to 700; with horizontal off, only y
            // changes and the velocity turns negative.
            EngineHost.Drag(go, new Vector2(500f, 900f), new Vector2(500f, 860f), new Vector2(500f, 780f), new Vector2(500f, 700f));
            Assert.True(scroll.velocity.y < -50f);
            Tick(120);

            // The fling settles on page index -3 along y, that is -3 × 300 = -900 pixels of
            // content position.
            Assert.Equal(new Vector2(0f, -3f), snapped);
            Assert.Equal(-900f, content.anchoredPosition.y, 2);

            // FocusIndex moves straight to page -1, so the content ends at -1 × 300 = -300.
            scroll.FocusIndex(new Vector2(0f, -1f));
            Tick(30);
            Assert.Equal(new Vector2(0f, -1f), snapped);
            Assert.Equal(-300f, content.anchoredPosition.y, 2);
        }

        [Fact]
        public void MathRotatesInvertsAndPicksByWeight()
        {
            var quarter = new Matrix2x2(Mathf.PI / 2f);
            Vector2 v = quarter.Mul(new Vector2(1f, 0f));
            Vector2 back = quarter.Invert().Mul(quarter.Mul(new Vector2(3f, 4f)));
            Assert.Equal(0f, v.x, 4);
            Assert.Equal(1f, v.y, 4);
            Assert.Equal(3f, back.x, 4);
            Assert.Equal(4f, back.y, 4);
            // Multiplying two rotation matrices adds their angles: 0.3 + 0.4 = 0.7.
            Assert.Equal(0.7f, new Matrix2x2(0.3f).Mul(new Matrix2x2(0.4f)).angle, 4);
            // MulT applies the transpose, which undoes the rotation and brings back x = 3.
            Assert.Equal(3f, quarter.MulT(quarter.Mul(new Vector2(3f, 4f))).x, 4);

            // The weights 1, 0 and 3 sum to 4. With a pick scaled to that sum, as the asserts
            // expect, 0.2 lands at 0.8 in the first item and 0.9 at 3.6 in the third. Once both
            // are removed, only the item of weight 0 remains and GetItem gives null.
            var list = new WeightedRandomList<WeightedRandomItemSettings>(new[] { 1f, 0f, 3f }.Select(w => new WeightedRandomItemSettings(null, w)));
            WeightedRandomItemSettings light = list.GetItem(0.2f);
            WeightedRandomItemSettings heavy = list.GetAndRemoveItem(0.9f);
            Assert.Equal(1f, light.RandomWeight);
            Assert.Equal(3f, heavy.RandomWeight);
            Assert.Same(light, list.GetItem(0.99f));
            Assert.Same(light, list.GetAndRemoveItem(0.5f));
            Assert.Null(list.GetItem(0.5f));
        }

        [Fact]
        public void MultiplyScalesOnStateOrOnceForAStateMachine()
        {
            var animator = new GameObject("Horse").AddComponent<UnityEngine.Animator>();
            animator.SetFloat("Speed", 4f);
            animator.SetInteger("Steps", 2);
            var multiply = Resources.Load<Multiply>("Tests/Multiply");
            multiply.OnStateEnter(animator, default(AnimatorStateInfo), 0);
            Assert.Equal(2f, animator.GetFloat("Speed"));
            Assert.Equal(6, animator.GetInteger("Steps"));
            multiply.OnStateExit(animator, default(AnimatorStateInfo), 0);
            Assert.Equal(4f, animator.GetFloat("Speed"));

            // OnStateExit restored Speed to 4 but left Steps at 6. Inside a state machine, the
            // multiplication of Steps happens once, taking 6 to 18, and Speed is back at 4 after
            // the machine exit.
            multiply.OnStateMachineEnter(animator, 0);
            multiply.OnStateEnter(animator, default(AnimatorStateInfo), 0);
            multiply.OnStateMachineExit(animator, 0);
            Assert.Equal(4f, animator.GetFloat("Speed"));
            Assert.Equal(18, animator.GetInteger("Steps"));
        }

        [Fact]
        public void AssetBundleLoadIsWaitedForAndSocialNetworksLogIn()
        {
            // doneAt lies 0.1 s ahead: two ticks at 1/30 s, about 0.067 s, are too few, while
            // five, about 0.167 s, are enough.
            var load = new TimedLoad { doneAt = Time.time + 0.1f, asset = new GameObject("Loaded") };
            bool loaded = false;
            // The end callback gets the killed flag, so loaded turns true only when the waiting
            // coroutine ends by itself.
            Coroutine.Create(Wait(load), true, killed => loaded = !killed);
            Tick(2);
            Assert.False(loaded);
            Tick(3);
            Assert.True(loaded);
            Assert.Same(load.asset, load.GetAsset<GameObject>());

            bool? twitter = null;
            SocialNetworkingManager.Initialize();
            SocialNetworkingManager.LoginToTwitter(ok => twitter = ok);
            // The Twitter login answers through its callback only after frames have passed.
            Tick(2);
            Assert.True(twitter);

            bool opened = false;
            SocialNetworkingManager.OnFacebookSessionOpened += () => opened = true;
            // The Facebook login raises OnFacebookSessionOpened before LoginToFacebook returns,
            // with no tick needed.
            SocialNetworkingManager.LoginToFacebook();
            Assert.True(opened);
            Assert.True(SocialNetworkingManager.IsFacebookSessionValid);
            SocialNetworkingManager.LogoutFromFacebook();
            Assert.False(SocialNetworkingManager.IsFacebookSessionValid);
        }

        private static IEnumerator Wait(AssetBundleLoadOperation operation)
        {
            // Yielding the operation makes the coroutine wait for the load, as the asserts on
            // loaded show.
            yield return operation;
        }
    }
}
