/*
 * Checks quest progress through the game's own flows: accepting the tutorial mission, finishing a
 * quest from the quests dialog, clicking a collectible, playing a minigame and giving treats.
 * Accept loads a quest's settings from the runtime database and hands a new record to the player,
 * Item builds item records the same way, and SlotText reads a text from one numbered row of the
 * quests dialog.
 */
using System.Linq;
using elbeRo.Database;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Quests;
using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;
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
            // The update dialog shows the accept-a-horse goal as complete, 1 of 1.
            Assert.Equal("1/1", Text("UIQuestUpdateDialog", "valueText"));
            Assert.True(Screen("HUD").transform.Find("questSucceededIndicator").gameObject.activeSelf);

            Input("wait 3");
            Input("click questButton");
            Input("wait 1");
            Assert.Equal("Accept a guest horse", SlotText(0, "descriptionText"));
            // Credits are read just before finishing, so the check covers only the quest's pay of
            // 50, alongside the Apple item.
            int credits = player.Record.Credits;
            Input("click finishQuestButton");
            Input("wait 1");

            Assert.Equal(credits + 50, player.Record.Credits);
            Assert.NotNull(player.FindFirstItem(item => item.ItemSettingsId == "Apple"));
            // The finished quest's row now holds the next quest, feeding the stable, at 0 of 1.
            Assert.Equal("Fill the stable's feed", SlotText(0, "descriptionText"));
            Assert.Equal("0/1", SlotText(0, "valueText"));
        }

        [Fact]
        public void TreatMinigameAndCollectibleGoalsCountTheirReports()
        {
            LocalPlayer player = PlayAndAcceptAMission();
            QuestRecord treat = Accept(player, "Quest.GiveApple");
            QuestRecord minigame = Accept(player, "Quest.PlayMinigame");
            QuestRecord collect = Accept(player, "Quest.Collect");
            // Clicking a collectible that is not collected automatically counts one toward the
            // collect quest's CollectibleGoal.
            EngineHost.PointerClick(SpawnCollectible("Apple", false).gameObject);
            QuestGoalRecord goal;
            collect.TryGetGoalRecord(collect.Settings.GetGoal<CollectibleGoal>(), out goal);
            Assert.Equal(1, goal.Progress);

            player.AddItem(Item("Carrot"));
            Input("wait 4");
            Input("click " + player.Record.Horses.ToArray()[0].Agent.Transform.name);
            Input("click treatButton");
            Input("wait 1");
            Input("drag image Tail Face");
            // The first treat drag counts for the minigame quest but not the apple quest; the
            // second drag, on the second image after the wait, succeeds it.
            Assert.False(treat.GetIsSucceeded());
            Assert.True(minigame.GetIsSucceeded());
            Input("wait 4");
            Input("click treatButton");
            Input("wait 1");
            Input("drag image#2 Tail Face");
            Assert.True(treat.GetIsSucceeded());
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
            // Quest rows are children named items0, items1 and so on, and the path picks one text
            // element in a row.
            return Screen("UIQuestsDialog").transform.Find("items" + slot + "/" + name).GetComponent<UnityEngine.UI.Text>().text;
        }
    }
}
