/*
 * Tests of world objects after play: tapping a spawned collectible, unlocking a locked parcel for
 * its price while an unlock quest is active, and tapping or clearing collectibles without logging
 * exceptions. They act through harness Input commands and check the player record and scene
 * objects.
 */
using System.Linq;
using elbeRo.Database;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Quests;
using HorseHotel.GameLogic.Quests.Records;
using HorseHotel.GameLogic.World;
using HorseHotel.GameLogic.World.Paddock;
using UnityEngine;
using Xunit;

namespace HorseHotel.Tests
{
    public class WorldTests : GameHarness
    {
        [Fact]
        public void ACollectibleSpawnsWhenDueAndATapCollectsIt()
        {
            PlaySkippingTheTutorial();
            CollectibleRecord record = LocalPlayer.Instance.Record.Collectibles.Single();
            Collectible collectible = Object.FindObjectsOfType<Collectible>().Single();
            Input("click " + collectible.name);

            // Collecting removes the record, deactivates the object and gives the player an item
            // of the record's settings.
            Assert.Empty(LocalPlayer.Instance.Record.Collectibles);
            Assert.False(collectible.gameObject.activeInHierarchy);
            Assert.NotNull(LocalPlayer.Instance.FindFirstItem(item => item.ItemSettingsId == record.ItemRecord.ItemSettingsId));
        }

        [Fact]
        public void UnlockingALockedParcelNeedsItsPriceOnce()
        {
            PlaySkippingTheTutorial();
            Parcel parcel = GameObject.Find("Parcel2").GetComponent<Parcel>();
            QuestSettings unlockQuest;
            Assert.True(RuntimeDatabaseManager.TryGetAsset("Quest.UnlockParcel", out unlockQuest));
            QuestRecord quest = new QuestRecord(unlockQuest, 0);
            LocalPlayer.Instance.AcceptQuest(quest);
            Input("click Parcel2");
            Input("wait 0.5");
            // Without the credits, pressing unlock keeps the dialog open and leaves the parcel
            // locked.
            Input("click unlockButton");
            Assert.True(IsShown("UnlockParcelDialog"));
            Assert.False(parcel.Record.IsUnlocked);

            LocalPlayer.Instance.AddCredits(250);
            Input("click unlockButton");
            Input("wait 0.5");
            Assert.False(IsShown("UnlockParcelDialog"));
            Assert.True(parcel.Record.IsUnlocked);
            // 250 was added and 50 remains, so the price was charged once when the unlock
            // succeeded.
            Assert.Equal(50, LocalPlayer.Instance.Record.Credits);
            // The parcel's model is swapped for an instance of the unlocked model.
            Assert.Equal("Parcel2Unlocked(Clone)", parcel.ModelInstance.name);
            // Unlocking the parcel completes the unlock quest accepted above.
            Assert.True(quest.GetIsSucceeded());
            Input("click Parcel2");
            // Once unlocked, tapping the parcel no longer opens the dialog.
            Assert.False(IsShown("UnlockParcelDialog"));
        }

        [Fact]
        public void AnAutoCollectCollectibleTappedEarlyOrClearedLogsNoError()
        {
            Input("click playButton");
            Input("wait 1");
            int errors = 0;
            // Only logs of type Exception are counted.
            Application.LogCallback count = (message, trace, type) => errors += type == LogType.Exception ? 1 : 0;
            Application.logMessageReceived += count;
            try
            {
                // Taps an apple right after it spawns, leaves a carrot uncollected, then goes home
                // and waits, covering both the early tap and the cleanup.
                Input("click " + SpawnCollectible("Apple", true).name);
                SpawnCollectible("Carrot", true);
                Input("click homeButton");
                Input("wait 4");
            }
            finally
            {
                Application.logMessageReceived -= count;
            }

            Assert.Equal(0, errors);
        }
    }
}
