/*
 * Covers the spin wheel and its rewarded video, the options sliders and log-out, the in-app shop,
 * the review prompt and the tutorial's dialog, finger and messages. Tests drive the scene with
 * scripted input lines or with EngineHost pointer calls on objects found by name, then check the
 * player's record, audio volumes, PlayerPrefs and console output. Spin, Worth and Held work
 * together so that a reward test holds for whichever item the wheel lands on: Held reads credits
 * for coin items and the item count otherwise, and Worth gives an item's amount in that same unit.
 */
using System;
using System.IO;
using System.Linq;
using Billing;
using elbeRo.Audio;
using elbeRo.Localization;
using elbeRo.Platform;
using GameServices;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.World.Paddock;
using HorseHotel.Host;
using HorseHotel.UI.Dialogs;
using HorseHotel.UI.Dialogs.IAP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace HorseHotel.Tests
{
    public class PlatformTests : GameHarness
    {
        [Fact]
        public void DueSpinOpensTheWheelADragSpinsItAndAcceptAddsTheWonItem()
        {
            // Spin returns whichever of the three wheel items the reward dialog names.
            ItemSettings won = Spin();
            int before = Held(won);

            Input("click acceptButton");
            // Accepting adds the item's worth once: a coin item with Count 2 and Price 5 adds 10
            // credits, and a carrot with Count 3 adds 3 carrots.
            Assert.Equal(before + Worth(won), Held(won));
            // The next spin time moves into the future, so the spin button no longer opens the
            // wheel.
            Assert.True(LocalPlayer.Instance.Record.NextSpinTime > DateTime.Now);
            Input("click dailySpinButton");
            Assert.False(IsShown("UIDailySpinDialog"));
        }

        [Fact]
        public void TheRewardedVideoDoublesTheReward()
        {
            ItemSettings won = Spin();
            int before = Held(won);

            Input("click rewardButton");
            Input("wait 2");
            // The rewarded video doubles the gain, adding 2 * Worth to the starting amount.
            Assert.Equal(before + 2 * Worth(won), Held(won));
        }

        /// <summary>Plays, opens the due spin and spins the wheel: the reward dialog shows the won item.</summary>
        private static ItemSettings Spin()
        {
            PlaySkippingTheTutorial();
            Input("click dailySpinButton");
            Assert.True(IsShown("UIDailySpinDialog"));
            Input("wait 0.5");

            // The drag traces an arc of radius 100 from 0° to 135° around the wheel, and five
            // seconds let it stop and pass on to the reward dialog.
            Input("drag wheel 100,0 71,71 0,100 -71,71");
            Input("wait 5");
            Assert.False(IsShown("UIDailySpinDialog"));
            // The won item is found by matching the reward dialog's name text to the localized
            // names of the three candidates; Single throws if none or several match.
            return new[] { "SpinCoins", "SpinApple", "SpinCarrot" }.Select(n => Resources.Load<ItemSettings>("Items/" + n))
                .Single(i => Localizer.Get(i.Name) == Text("UIRewardDialog", "nameText"));
        }

        private static int Worth(ItemSettings item)
        {
            // A coin item is worth Count times Price in credits; any other item is worth its
            // Count.
            return item.Count * (item.GetComponent<CoinComponent>() ? item.Price : 1);
        }

        [Fact]
        public void ADragAcrossTheLeftSpinsTheWheelTheWayOfTheDrag()
        {
            PlaySkippingTheTutorial();
            Input("click dailySpinButton");
            Input("wait 0.5");

            // This arc runs through the left half, from 135° through about 180° to 225°, which is
            // also counterclockwise, and Rigidbody2D counts counterclockwise as positive degrees
            // per second.
            Input("drag wheel -71,71 -100,1 -71,-71");
            float velocity = Screen("UIDailySpinDialog").GetComponentInChildren<Rigidbody2D>().angularVelocity;
            Assert.InRange(velocity, 360f, 1400f);
        }

        [Fact]
        public void OptionsSlidersSetTheVolumesAndLogOutSignsOut()
        {
            Input("click optionsButton");
            Input("wait 1");
            Assert.False(Child("UIOptionsDialog", "restoreButton").activeSelf);

            Input("drag musicSlider 25,0");
            Input("drag sfxSlider 0,0");
            Assert.Equal(0.75f, AudioManager.GetVolume(AudioManager.musicCategoryId));
            Assert.Equal(0.5f, AudioManager.GetVolume(AudioManager.sfxCategoryId));

            Input("click logOutButton");
            // Logging out stores false under the automatic log-in key; true is only the default
            // the lookup returns when no value is stored.
            Assert.False(GameServicesStandIn.IsSignedIn);
            Assert.False(PlayerPrefsManager.GetBool("GooglePlay.LogInAutomatically", true));

            Input("click closeButton");
            Input("wait 1");
            PlaySkippingTheTutorial();
            Input("click homeButton");
            Input("wait 1");
            // Rebuilds the engine as the harness constructor does, but without a new save file, to
            // check that the sign-out lasts across a restart.
            EngineHost.Reset();
            // The self-assignment puts the save path back after Reset, so the restarted game reads
            // the file the first run wrote.
            PlayerPrefs.FilePath = PlayerPrefs.FilePath;
            SceneBuilder.Build();
            Program.Run(1f);
            Assert.False(GameServicesStandIn.IsSignedIn);
        }

        [Fact]
        public void AShopPurchaseIsRefusedUnpaidAndAPaidOneGrantsTheTreats()
        {
            Input("click playButton");
            Input("wait 1");
            // The HUD's shop button is inactive, so the shop is opened through
            // IAPShopDialog.Instance.
            Assert.False(Child("HUD", "shopButton").activeSelf);
            ItemSettings carrot = Resources.Load<ItemSettings>("Items/SpinCarrot");
            IAPShopDialog.Instance.Show();
            Input("wait 0.5");
            Assert.Equal("0.99 EUR", Row("horsehotel.treatpack").transform.Find("priceText").GetComponent<Text>().text);

            EngineHost.PointerClick(Row("horsehotel.treatpack").transform.Find("buyButton").gameObject);
            // Without a paid answer, the buy click grants nothing.
            Assert.Equal(0, Held(carrot));

            // After the billing answer marks this sku as paid, buying it adds one pack's Count of
            // carrots.
            BillingStandIn.AnswerPaidForTest("horsehotel.treatpack");
            EngineHost.PointerClick(Row("horsehotel.treatpack").transform.Find("buyButton").gameObject);
            Assert.Equal(carrot.Count, Held(carrot));
        }

        [Fact]
        public void BuyStillWorksWhenTheShopIsOpenedAgain()
        {
            Input("click playButton");
            Input("wait 1");
            IAPShopDialog.Instance.Show();
            Input("wait 0.5");
            Input("click closeButton");
            IAPShopDialog.Instance.Show();
            Input("wait 0.5");

            BillingStandIn.AnswerPaidForTest("horsehotel.parcelbundle");
            EngineHost.PointerClick(Row("horsehotel.parcelbundle").transform.Find("buyButton").gameObject);
            // Buying after the shop was closed and shown again must still reach the row's button,
            // and the parcel bundle unlocks Parcel3.
            Assert.True(LocalPlayer.Instance.Record.Parcels.LoadOrCreateRecord(Resources.Load<ParcelSettings>("Parcels/Parcel3")).IsUnlocked);
        }

        [Fact]
        public void ADayStartAsksForAReviewAgainAfterLaterAndNotAfterYes()
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            // Console output is captured to count how often the store page is opened; the finally
            // block restores the writer even when an assertion throws.
            Console.SetOut(log);
            try
            {
                PlaySkippingTheTutorial();
                // Three day starts: Later brings the prompt back, Yes opens the store page and
                // stops the prompting, so the third start, marked null, shows no box.
                foreach (string answer in new[] { "Later", "Yes", null })
                {
                    Input("click cycleDayButton");
                    Input("wait 3");
                    Input("click skipButton");
                    Input("wait 1");
                    Assert.Equal(answer != null, IsShown("UIMessageBoxDialog"));
                    if (answer != null)
                    {
                        // The answer button is found by its visible text rather than by its name.
                        EngineHost.PointerClick(Screen("UIMessageBoxDialog").GetComponentsInChildren<Text>().Single(t => t.text == answer).gameObject);
                        Input("wait 1");
                    }
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            // Exactly one line logs the store link: Later opened nothing and Yes opened it once.
            Assert.Single(log.ToString().Split('\n'), l => l.Contains("OpenURL market://details?id=com.example.horsehotel"));
        }

        [Fact]
        public void ANewPlayersFirstPlayRunsTheTutorialWithItsFirstMissionOnce()
        {
            Input("click playButton");
            Input("wait 1");
            Assert.True(IsShown("UITutorialDialog"));
            Input("click okButton");
            Input("wait 1");
            // After OK, the finger points the player to the mission's accept button.
            Assert.True(IsShown("UITutorialFinger"));
            Input("click acceptButton");
            Input("wait 1");
            Assert.False(IsShown("UITutorialFinger"));
            Assert.True(IsShown("UITutorialMessage"));
            Assert.Equal("Mission.First", LocalPlayer.Instance.Record.Missions.ToArray().Single().Settings.Id);
            // The tutorial message hides itself within five seconds.
            Input("wait 5");
            Assert.False(IsShown("UITutorialMessage"));

            Input("click homeButton");
            Input("wait 1");
            Input("click playButton");
            Input("wait 1");
            // Going home and playing again does not restart the tutorial, because it already ran
            // for this save.
            Assert.False(IsShown("UITutorialDialog"));
        }

        [Fact]
        public void TutorialMessagesAndTheFingerDoWhatTheirShowAsks()
        {
            StartWithAcceptedMission();
            Assert.True(IsShown("UITutorialMessage"));

            // cancelAll takes the tutorial's message down at once; time 0 keeps the new one up; playSound plays the sound.
            UITutorialMessage.Instance.Show("Tutorial.Welcome", true, 0f, true, true);
            Input("wait 0.5");
            Assert.Equal(Localizer.Get("Tutorial.Welcome"), Text("UITutorialMessage", "messageText"));
            // The sound is found among the audio manager's child audio components by the name of
            // the object each one is playing.
            Assert.Contains(AudioManager.Instance.GetComponentsInChildren<AudioObjectComponent>(), a => a.CurrentAudioObject && a.CurrentAudioObject.Name == "sound");
            Input("wait 6");
            Assert.True(IsShown("UITutorialMessage"));

            // A tap target shown during a swipe keeps the finger on it.
            Transform finger = Screen("UITutorialFinger").transform.Find("finger");
            UITutorialFinger.Instance.ShowSwipe(GameObject.Find("Parcel1"), GameObject.Find("Parcel3"), 1f);
            UITutorialFinger.Instance.Show(Child("HUD", "cycleDayButton"));
            // The finger's position is taken right after Show replaced the swipe between the two
            // parcels.
            Vector3 onTarget = finger.position;
            Input("wait 2");
            Assert.Equal(onTarget, finger.position);
        }

        private static GameObject Child(string screen, string name)
        {
            // Transform.Find takes a direct child name or a path from the screen root; it does not
            // search deeper on its own.
            return Screen(screen).transform.Find(name).gameObject;
        }

        private static GameObject Row(string sku)
        {
            // Rows are matched by their item's sku, and Single demands exactly one row per sku, so
            // showing the shop again must not duplicate rows.
            return Screen("IAPShopDialog").GetComponentsInChildren<IAPShopItem>().Single(r => r.Item.Sku == sku).gameObject;
        }

        private static int Held(ItemSettings item)
        {
            if (item.GetComponent<CoinComponent>())
            {
                return LocalPlayer.Instance.Record.Credits;
            }
            // A new ItemRecord gives the settings id that the player's records hold, so the lookup
            // matches the way records store it.
            string id = new ItemRecord(item).ItemSettingsId;
            ItemRecord record = LocalPlayer.Instance.FindFirstItem(r => r.ItemSettingsId == id);
            // No record means the player holds none of the item, so the result is 0.
            return record != null ? record.Count : 0;
        }
    }
}
