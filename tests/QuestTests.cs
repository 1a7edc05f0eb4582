using System.Reflection;
using elbeRo.Database;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Minigames.StateMachine;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Quests;
using HorseHotel.GameLogic.Quests.Controller;
using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;
using HorseHotel.GameLogic.World;
using UnityEngine;
using Xunit;

namespace HorseHotel.Tests
{
    public class QuestTests : GameHarness
    {
        [Fact]
        public void AcceptedMissionSucceedsTheQuestAndFinishPaysAndAddsTheNextQuest()
        {
            LocalPlayer player = PlayAndAcceptAMission();
            Assert.True(IsShown("UIQuestUpdateDialog"));
            Assert.Equal("1/1", Text("UIQuestUpdateDialog", "valueText"));
            Assert.True(Screen("HUD").transform.Find("questSucceededIndicator").gameObject.activeSelf);

            Input("wait 3");
            Input("click questButton");
            Input("wait 1");
            Assert.Equal("Accept a guest horse", SlotText(0, "descriptionText"));
            int credits = player.Record.Credits;
            Input("click finishQuestButton");
            Input("wait 1");

            Assert.Equal(credits + 50, player.Record.Credits);
            Assert.NotNull(player.FindFirstItem(item => item.ItemSettingsId == "Apple"));
            Assert.Equal("Fill the stable's feed", SlotText(0, "descriptionText"));
            Assert.Equal("0/1", SlotText(0, "valueText"));
        }

        [Fact]
        public void StableGoalCountsOnlyItsTrigger()
        {
            Input("click playButton");
            Input("wait 1");
            LocalPlayer player = LocalPlayer.Instance;
            QuestRecord quest = Accept(player, "Quest.FeedStable");

            player.GiveWater(player.Record.Stable);
            Assert.False(quest.GetIsSucceeded());
            player.GiveFood(player.Record.Stable);
            Assert.True(quest.GetIsSucceeded());
        }

        [Fact]
        public void TreatAndCollectibleGoalsCountTheirItems()
        {
            LocalPlayer player = PlayAndAcceptAMission();
            QuestRecord treat = Accept(player, "Quest.GiveApple");
            QuestRecord collect = Accept(player, "Quest.Collect");
            var horse = player.Record.Horses.ToArray()[0];
            player.AddItem(Item("Carrot"));
            player.AddItem(Item("Apple"));

            Assert.True(player.GiveTreat(horse, Item("Carrot")));
            Assert.False(treat.GetIsSucceeded());
            Assert.True(player.GiveTreat(horse, Item("Apple")));
            Assert.True(treat.GetIsSucceeded());

            EngineHost.PointerClick(SpawnCollectible("Apple", false).gameObject);
            QuestGoalRecord goal;
            collect.TryGetGoalRecord(collect.Settings.GetGoal<CollectibleGoal>(), out goal);
            Assert.Equal(1, goal.Progress);
        }

        [Fact]
        public void MinigameGoalCountsOnlyItsMinigame()
        {
            MinigameSettings wanted = Resources.Load<MinigameSettings>("Minigames/StartMissions");
            MinigameSettings other = Object.Instantiate(wanted);
            other.name = "Other";
            typeof(MinigameSettings).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(other, "Other");
            MinigameGoal goal = ScriptableObject.CreateInstance<MinigameGoal>();
            typeof(MinigameGoal).GetField("minigame", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(goal, wanted);
            IQuestGoalController controller = goal.CreateController(null, goal.CreateRecord(null));

            Assert.False(controller.CheckProgressEvent(Finished(other)));
            Assert.True(controller.CheckProgressEvent(Finished(wanted)));
        }

        private static QuestProgress Finished(MinigameSettings minigame)
        {
            return QuestProgress.Create<MinigameGoal>(1).AddParameter("runtime", new MinigameRuntime(minigame, null));
        }

        private static LocalPlayer PlayAndAcceptAMission()
        {
            StartWithAcceptedMission();
            return LocalPlayer.Instance;
        }

        private static QuestRecord Accept(LocalPlayer player, string id)
        {
            QuestSettings settings;
            Assert.True(RuntimeDatabaseManager.TryGetAsset(id, out settings));
            QuestRecord quest = new QuestRecord(settings, 0);
            Assert.True(player.AcceptQuest(quest));
            return quest;
        }

        private static ItemRecord Item(string id)
        {
            ItemSettings settings;
            Assert.True(RuntimeDatabaseManager.TryGetAsset(id, out settings));
            return new ItemRecord(settings);
        }

        private static string SlotText(int slot, string name)
        {
            return Screen("UIQuestsDialog").transform.Find("items" + slot + "/" + name).GetComponent<UnityEngine.UI.Text>().text;
        }
    }
}
