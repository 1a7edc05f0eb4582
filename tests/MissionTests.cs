/*
 * Exercises the day cycle and guest missions: each test starts from a fresh game, drives it with
 * scripted click, wait and back lines, then reads screens, HUD texts and the local player's
 * record. Tests enter either through StartWithAcceptedMission, which leaves one mission and one
 * guest horse, or PlaySkippingTheTutorial, which leaves a free horse slot and no mission.
 * CareForTheStable performs the food, water and dirt chores that a blocked day needs, and
 * ShownCounter counts how often a dialog is enabled. All tests share LocalPlayer.Instance and the
 * engine host, so the assembly runs them one at a time.
 */
using System.Linq;
using HorseHotel.GameLogic;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Quests.Records;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace HorseHotel.Tests
{
    public class MissionTests : GameHarness
    {
        /// <summary>
        /// Reads LocalPlayer.Instance on each access, so it follows the player that the harness
        /// constructor built for the current test instead of keeping one from an earlier test.
        /// </summary>
        private static LocalPlayer Player
        {
            get { return LocalPlayer.Instance; }
        }

        [Fact]
        public void NewDayOffersAMissionForTheFreeHorseSlot()
        {
            PlaySkippingTheTutorial();
            // Skipping the tutorial's mission leaves the one slot free, and this is the slot the
            // new day's mission fills.
            Assert.Equal(1, Player.AvailableHorseSlots);

            // A second tap while the night dialog fades in, and a back while it fades out, are the dialog's: one day passes, the HUD stays.
            Input("click cycleDayButton");
            Input("wait 0.2");
            Input("click cycleDayButton");
            Input("wait 0.4");
            Input("back");
            // Three seconds let the night dialog finish and the next day's mission dialog come up
            // before the checks.
            Input("wait 3");

            Assert.True(IsShown("HUD"));
            Assert.Equal("2", Text("HUD", "daysText"));
            Assert.True(IsShown("UIMissionStartDialog"));
            Assert.Contains("Please look after", Text("UIMissionStartDialog", "briefingTextLabel"));
            // The offered mission runs as the current minigame session, with the id StartMissions.
            Assert.Equal("StartMissions", MinigameRuntimeManager.Current.MinigameSettingsInstance.Id);
        }

        [Fact]
        public void NewDayWithoutAMatchingMissionOffersNoneAndEnds()
        {
            PlaySkippingTheTutorial();
            // Locking every horse in the database for this player leaves no mission that can match
            // the free slot.
            HorseDatabase.GetAllHorseSettings().ForEach(horse => Player.Record.HorseSettings.CreateOrLoad(horse).Unlocked = false);

            Input("click cycleDayButton");
            Input("wait 3");

            Assert.Equal("2", Text("HUD", "daysText"));
            Assert.False(IsShown("UIMissionStartDialog"));
            Assert.Equal(0, Player.Record.Missions.Count);
            // Current is a Unity object, so Assert.False uses its bool conversion, which is false
            // for null or destroyed objects: no minigame is left running.
            Assert.False(MinigameRuntimeManager.Current);
        }

        [Fact]
        public void AcceptAddsTheMissionAndSpawnsItsHorse()
        {
            StartWithAcceptedMission();

            // ToArray().Single() also asserts that there is exactly one mission, because Single
            // throws on zero or several.
            MissionRecord mission = Player.Record.Missions.ToArray().Single();
            Assert.False(IsShown("UIMissionStartDialog"));
            // The start dialog is hidden, but its briefing label still holds the text it showed,
            // so the guest horse's localized name can be checked there.
            Assert.Contains(mission.Horse.GetLocalizedName(), Text("UIMissionStartDialog", "briefingTextLabel"));
            Assert.Equal(1, Player.ActiveHorsesCount);
            Assert.NotNull(mission.Horse.Controller);
            // The tutorial's first quest is to accept a guest horse, so accepting makes it
            // succeed.
            Assert.True(Player.Record.Quests.ToArray().Single().GetIsSucceeded());
            Assert.False(MinigameRuntimeManager.Current);
        }

        [Fact]
        public void SkipDeniesTheMission()
        {
            PlaySkippingTheTutorial();
            Input("click cycleDayButton");
            Input("wait 3");
            Input("click skipButton");
            Input("wait 2");

            Assert.Equal(0, Player.Record.Missions.Count);
            Assert.Equal(0, Player.ActiveHorsesCount);
            // The only quest is still the tutorial's accept quest, and it has not succeeded
            // because both offers were skipped.
            Assert.False(Player.Record.Quests.ToArray().Single().GetIsSucceeded());
            Assert.False(MinigameRuntimeManager.Current);
        }

        [Fact]
        public void EmptyStableRefusesTheDayAndShowsWhatIsMissing()
        {
            StartWithAcceptedMission();
            Input("wait 2");

            // With a guest horse in the stable and nothing done, the cycle is refused: the day
            // stays 1 and the stable minigame opens instead.
            Input("click cycleDayButton");
            Input("wait 1");
            Assert.Equal("1", Text("HUD", "daysText"));
            Assert.True(IsShown("MinigameStable"));
            Assert.False(CheckMark("foodCheckMark") || CheckMark("waterCheckMark") || CheckMark("dirtCheckMark"));

            // Opening the food chore and leaving at once is enough to fill the food; the two back
            // clicks close the chore and then the stable.
            Input("click goToFoodButton");
            Input("click backButton");
            Input("click backButton");
            Input("wait 1");
            // TryCycleDay returns flags: with food now in, only water and dirt are missing, so the
            // result is HorseNeedsWater | StableIsDirty and Days stays 1.
            Assert.Equal(CycleDayError.HorseNeedsWater | CycleDayError.StableIsDirty, Player.TryCycleDay());
            Input("wait 1");
            Assert.True(CheckMark("foodCheckMark"));
            Assert.False(CheckMark("waterCheckMark") || CheckMark("dirtCheckMark"));
            Assert.Equal(1, Player.Record.Days);
        }

        [Fact]
        public void TappingTheStableFeedsWatersAndCleansIt()
        {
            PlaySkippingTheTutorial();
            // Finishing the tutorial's first quest replaces it with the next one, which the
            // following line captures as the only quest.
            Player.FinishQuest(Player.Record.Quests.ToArray().Single());
            QuestRecord feedQuest = Player.Record.Quests.ToArray().Single();
            // Tapping the Stable world object opens the stable minigame directly, with no day
            // cycle.
            Input("click Stable");
            Assert.True(IsShown("MinigameStable"));

            Input("click goToWaterButton");
            Assert.True(IsShown("MinigameStableGiveWater"));
            Input("wait 4");
            Input("click backButton");
            Input("click goToDirtButton");
            Assert.True(IsShown("MinigameStableRemoveDirt"));
            Input("wait 4");
            Input("click backButton");
            // Water and dirt leave the feed quest untouched; only the food chore below makes it
            // succeed.
            Assert.False(feedQuest.GetIsSucceeded());
            Input("click goToFoodButton");
            Assert.True(IsShown("MinigameStableGiveFood"));
            Input("wait 4");
            Input("click backButton");

            Assert.True(IsShown("MinigameStable"));
            Assert.True(CheckMark("foodCheckMark") && CheckMark("waterCheckMark") && CheckMark("dirtCheckMark"));
            Assert.True(Player.HasFood && Player.HasWater && Player.IsClean);
            Assert.Equal("Quest.FeedStable", feedQuest.Settings.Id);
            Assert.True(feedQuest.GetIsSucceeded());

            // The last back leaves the stable: the HUD returns and no minigame stays current.
            Input("click backButton");
            Input("wait 1");
            Assert.True(IsShown("HUD"));
            Assert.False(IsShown("MinigameStable"));
            Assert.False(MinigameRuntimeManager.Current);
        }

        [Fact]
        public void CycledDaysFinishTheMissionWithItsDoubledRewardAndBringANewOne()
        {
            StartWithAcceptedMission();
            MissionRecord mission = Player.Record.Missions.ToArray().Single();
            // Expected credits are days times RewardPerDay plus the random bonus, doubled by the
            // bonus button; for example a 3-day mission at 10 per day with 5 random credits pays
            // (3 * 10 + 5) * 2 = 70.
            int reward = (mission.Duration * GameSettings.RewardPerDay + mission.RandomRewardCredits) * 2;
            Input("wait 2");

            // Days count from 1: the mission's last day is the one before the cycle that finishes it.
            for (int day = 1; day <= mission.Duration; day++)
            {
                Assert.False(IsShown("UIMissionFinishDialog"));
                // While the guest horse stays, each cycle is blocked until the stable is cared
                // for.
                CareForTheStable();
                Input("click cycleDayButton");
                Input("wait 3");
            }
            Assert.True(IsShown("UIMissionFinishDialog"));
            // Credits are still 0 while the finish dialog waits: nothing is paid until a button is
            // chosen.
            Assert.Equal(0, Player.Record.Credits);
            // Added now, the counter counts only showings after this point; AddComponent on an
            // active object would call OnEnable at once.
            ShownCounter night = Screen("UIDayCycleDialog").AddComponent<ShownCounter>();

            Input("click bonusButton");
            Input("wait 3");

            Assert.Equal(1, night.Count);

            Assert.Equal(reward, Player.Record.Credits);
            Assert.Null(mission.Horse.Controller);
            // Days start at 1 and the loop cycled Duration times, so the HUD reads 1 + Duration;
            // for example, Duration 3 gives 4.
            Assert.Equal((1 + mission.Duration).ToString(), Text("HUD", "daysText"));
            Assert.DoesNotContain(mission, Player.Record.Missions.ToArray());
            // With the guest gone, its slot is free again, so a new mission is offered.
            Assert.True(IsShown("UIMissionStartDialog"));
        }

        [Fact]
        public void MissionFinishesOnlyWhenItsDaysRanOut()
        {
            StartWithAcceptedMission();
            MissionRecord mission = Player.Record.Missions.ToArray().Single();

            // DaysLeft is set directly to test FinishMission's guard without cycling days.
            mission.DaysLeft = 1;
            // With one day left, finishing is refused with NotFinished, nothing is paid and the
            // horse stays.
            Assert.Equal(MissionFinishError.NotFinished, Player.FinishMission(mission));
            Assert.Equal(0, Player.Record.Credits);
            Assert.Equal(1, Player.ActiveHorsesCount);

            mission.DaysLeft = 0;
            Assert.Equal(MissionFinishError.None, Player.FinishMission(mission));
            // A direct finish pays GetReward as it is, not doubled as on the bonus path.
            Assert.Equal(mission.GetReward(), Player.Record.Credits);
            Assert.Equal(0, Player.ActiveHorsesCount);
        }

        [Fact]
        public void MissionWithoutAHorseIsGenerated()
        {
            Input("click playButton");
            Input("wait 1");

            // Passing null as the horse argument yields a mission whose Horse is null.
            MissionRecord mission = MissionManager.Instance.GenerateMissionWithHorse(Player, MissionDatabase.GetRandomMission(Player), null);

            Assert.Null(mission.Horse);
        }

        /// <summary>The blocked day opens the stable: feed, water, clean, leave.</summary>
        private static void CareForTheStable()
        {
            // From the second day on a day start asks for a review first; No ends it.
            if (IsShown("UIMessageBoxDialog"))
            {
                // The message box's buttons are instances of one prefab and are targeted by their
                // clone name.
                Input("click buttonPrefab(Clone)");
                Input("wait 1");
            }
            // With a horse present this click is refused and opens the stable, which the chores
            // below fill.
            Input("click cycleDayButton");
            // Each chore gets four seconds to finish before backing out to the stable.
            foreach (string chore in new[] { "goToFoodButton", "goToWaterButton", "goToDirtButton" })
            {
                Input("click " + chore);
                Input("wait 4");
                Input("click backButton");
            }
            // Leaves the stable so that the caller's next cycleDayButton click can advance the
            // day.
            Input("click backButton");
            Input("wait 1");
        }

        /// <summary>Counts how often the dialog it sits on is shown.</summary>
        private sealed class ShownCounter : MonoBehaviour
        {
            public int Count;

            private void OnEnable()
            {
                Count++;
            }
        }

        private static bool CheckMark(string name)
        {
            // The Image's enabled flag, not the GameObject's activity, marks a done chore;
            // inactive children are included, so the marks are found even while the stable is
            // hidden.
            return Screen("MinigameStable").GetComponentsInChildren<Image>(true).Single(i => i.name == name).enabled;
        }
    }
}
