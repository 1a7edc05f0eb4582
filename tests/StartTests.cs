/*
 * Tests that drive the game through the GameHarness base class by sending Input command strings
 * and reading screen state with IsShown and Text. They cover startup and database registration,
 * the tracking event logged at launch, the save written on home and read on play, a save that
 * holds a different serialized type, and credit and item changes reaching the HUD. Most tests play
 * first and then act on LocalPlayer.Instance.
 */
using System.Collections.Generic;
using System.Linq;
using elbeRo.Database;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Quests;
using HorseHotel.GameLogic.World;
using HorseHotel.Host;
using HorseHotel.UI;
using UnityEngine;
using Xunit;

namespace HorseHotel.Tests
{
    public class StartTests : GameHarness
    {
        [Fact]
        public void StartRegistersDatabasesAndShowsMainMenu()
        {
            AbstractGenericObjectDatabase<QuestSettings> quests;
            Assert.True(RuntimeDatabaseManager.TryGetDatabase(out quests));
            QuestSettings quest;
            // An unknown asset id makes TryGetAsset return false rather than throw.
            Assert.False(RuntimeDatabaseManager.TryGetAsset("NoQuest", out quest));
            Assert.NotNull(LocalPlayer.Instance);
            // Before play the player object exists but is not initialized.
            Assert.False(LocalPlayer.Instance.IsInitialized);
            Assert.True(IsShown("MainMenu"));
            Assert.False(IsShown("HUD"));
        }

        [Fact]
        public void StartSendsTheGameStartedEventToTheTrackingPlugin()
        {
            var logged = new List<string>();
            // Each entry is prefixed with its LogType name, so a normal log reads "Log: ..." and
            // an error reads "Error: ...", which is what the asserts below match on.
            Application.LogCallback log = (message, trace, type) => logged.Add(type + ": " + message);
            Application.logMessageReceived += log;
            try
            {
                // Resets the host and rebuilds the scene, so the launch and its event logs happen
                // while the handler is attached.
                EngineHost.Reset();
                SceneBuilder.Build();
                Program.Run(1f);
            }
            finally
            {
                // Detached in finally so a failing launch does not leave the handler collecting
                // logs from later tests.
                Application.logMessageReceived -= log;
            }

            Assert.Contains("Log: [flurry] event Game started", logged);
            Assert.DoesNotContain(logged, message => message.StartsWith("Error"));
        }

        [Fact]
        public void PlayMakesANewPlayerAndShowsTheHud()
        {
            Input("click playButton");
            Input("wait 3");

            Assert.True(IsShown("HUD"));
            Assert.False(IsShown("MainMenu"));
            Assert.True(LocalPlayer.Instance.IsInitialized);
            Assert.Equal("1", Text("HUD", "daysText"));
            // The HUD shows the record's credits formatted through ToCredits, not the raw number.
            Assert.Equal(LocalPlayer.Instance.Record.Credits.ToCredits(), Text("HUD", "creditsText"));
            // A new player starts with exactly one quest.
            Assert.Single(LocalPlayer.Instance.Record.Quests.ToArray());
        }

        [Fact]
        public void HomeSavesAndPlayLoadsTheSave()
        {
            PlaySkippingTheTutorial();
            LocalPlayer.Instance.AddCredits(75);
            // Single also asserts that exactly one collectible exists before going home.
            CollectibleRecord collectible = LocalPlayer.Instance.Record.Collectibles.Single();
            Input("click homeButton");
            Input("wait 1");

            Assert.True(IsShown("MainMenu"));
            Assert.False(LocalPlayer.Instance.IsInitialized);
            // A non-null LoadRecord after going home shows the save was written.
            Assert.NotNull(LocalPlayer.LoadRecord());

            Input("click playButton");
            Input("wait 1");
            Assert.Equal(75, LocalPlayer.Instance.Record.Credits);
            // The respawned collectible carries the saved Guid, so collectibles are restored from
            // the save rather than made anew.
            Assert.Equal(collectible.Guid, Object.FindObjectsOfType<Collectible>().Single().CollectibleRecord.Guid);

            // The back input leaves the game for the main menu just as the home button does.
            Input("back");
            Input("wait 1");
            Assert.True(IsShown("MainMenu"));
            Assert.False(LocalPlayer.Instance.IsInitialized);
        }

        [Fact]
        public void PlayRefusesASaveThatHoldsAnotherTypeAndStartsANewPlayer()
        {
            // Stores a base64 BinaryFormatter payload of an unrelated type under the player's save
            // key.
            var bytes = new System.IO.MemoryStream();
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(bytes, new NotASave());
            PlayerPrefs.SetString(LocalPlayer.SaveKey, System.Convert.ToBase64String(bytes.ToArray()));

            Input("click playButton");
            Input("wait 1");

            // Loaded stays 0 only if the payload was never deserialized, since the OnDeserialized
            // callback would increment it.
            Assert.Equal(0, NotASave.Loaded);
            Assert.True(LocalPlayer.Instance.IsInitialized);
            // With the save refused, play falls back to a fresh player holding its single starting
            // quest.
            Assert.Single(LocalPlayer.Instance.Record.Quests.ToArray());
        }

        /// <summary>
        /// Serializable marker type whose deserialization callback counts each time an instance is
        /// rebuilt from bytes.
        /// </summary>
        [System.Serializable]
        private sealed class NotASave
        {
            public static int Loaded;

            [System.Runtime.Serialization.OnDeserialized]
            private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
            {
                Loaded++;
            }
        }

        [Fact]
        public void CreditsAndItemsChangeThroughThePlayerAndReachTheHud()
        {
            Input("click playButton");
            Input("wait 1");
            LocalPlayer player = LocalPlayer.Instance;

            player.AddCredits(40);
            // 41 is more than the 40 held, so removal fails and leaves the balance unchanged;
            // removing 15 then gives 40 - 15 = 25.
            Assert.False(player.RemoveCredits(41));
            Assert.True(player.RemoveCredits(15));
            // Waiting gives the HUD time to pick up the new balance.
            Input("wait 3");
            Assert.Equal(25, player.Record.Credits);
            Assert.Equal(25.ToCredits(), Text("HUD", "creditsText"));

            ItemSettings carrot;
            Assert.True(RuntimeDatabaseManager.TryGetAsset("Carrot", out carrot));
            int added = 0;
            System.Action<ItemRecord> count = item => added++;
            LocalPlayer.OnItemAdded += count;
            player.AddItem(new ItemRecord(carrot));
            player.AddItem(new ItemRecord(carrot));
            LocalPlayer.OnItemAdded -= count;
            Assert.Equal(2, added);
            // Two adds of one carrot record end up as one found entry holding twice carrot.Count.
            Assert.Equal(2 * carrot.Count, player.FindFirstItem(i => i.ItemSettingsId == "Carrot").Count);
            // Removing one record's worth leaves exactly one carrot.Count.
            Assert.True(player.RemoveItem(new ItemRecord(carrot)));
            Assert.Equal(carrot.Count, player.FindFirstItem(i => i.ItemSettingsId == "Carrot").Count);
        }
    }
}
