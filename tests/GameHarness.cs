using System;
using System.IO;
using System.Linq;
using HorseHotel.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HorseHotel.Tests
{
    /// <summary>
    /// Starts the game as the host example does, on a fresh scene and a fresh save file.
    /// </summary>
    public abstract class GameHarness : IDisposable
    {
        protected GameHarness()
        {
            EngineHost.Reset();
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "horsehotel-tests-" + Guid.NewGuid().ToString("N") + ".txt");
            SceneBuilder.Build();
            Program.Run(1f);
        }

        public void Dispose()
        {
            File.Delete(PlayerPrefs.FilePath);
            EngineHost.Reset();
        }

        protected static void Input(string line)
        {
            Assert.True(Program.Execute(line));
        }

        protected static GameObject Screen(string name)
        {
            return SceneBuilder.Screens.Single(s => s.name == name);
        }

        protected static bool IsShown(string name)
        {
            return Screen(name).activeInHierarchy;
        }

        protected static string Text(string screen, string name)
        {
            return Screen(screen).GetComponentsInChildren<Text>(true).Single(t => t.name == name).text;
        }

        /// <summary>Plays a new player and takes in the tutorial's first guest mission.</summary>
        protected static void StartWithAcceptedMission()
        {
            Input("click playButton");
            Input("wait 2");
            Input("click okButton");
            Input("wait 1");
            Input("click acceptButton");
            Input("wait 2");
        }

        /// <summary>Plays a new player and skips the tutorial's first guest mission: no guest horse yet.</summary>
        protected static void PlaySkippingTheTutorial()
        {
            Input("click playButton");
            Input("wait 2");
            Input("click okButton");
            Input("wait 1");
            Input("click skipButton");
            Input("wait 1");
        }

        /// <summary>Starts with a guest horse (all attributes at 50) and taps it: the close-up opens.</summary>
        protected static HorseHotel.GameLogic.Horses.HorseRecord OpenCloseUp()
        {
            StartWithAcceptedMission();
            var horse = (UnityEngine.Object.FindObjectOfType<HorseHotel.GameLogic.Horses.HorseAgent>().Controller as HorseHotel.GameLogic.Horses.HorseController).HorseRecord;
            horse.Attributes.All.ForEach(a => a.Value = 50);
            Input("wait 2");
            Input("click " + horse.Agent.Transform.name);
            return horse;
        }

        /// <summary>Spawns a collectible of the item for the local player and returns its world object.</summary>
        protected static HorseHotel.GameLogic.World.Collectible SpawnCollectible(string itemId, bool autoCollect)
        {
            HorseHotel.GameLogic.Items.ItemSettings item;
            Assert.True(elbeRo.Database.RuntimeDatabaseManager.TryGetAsset(itemId, out item));
            Assert.True(HorseHotel.GameLogic.World.CollectiblesManager.SpawnCollectible(HorseHotel.GameLogic.Player.LocalPlayer.Instance, Vector3.zero, Quaternion.identity, item, autoCollect));
            var records = HorseHotel.GameLogic.Player.LocalPlayer.Instance.Record.Collectibles;
            return UnityEngine.Object.FindObjectsOfType<HorseHotel.GameLogic.World.Collectible>().Single(c => c.CollectibleRecord == records[records.Count - 1]);
        }
    }
}
