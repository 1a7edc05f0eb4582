/*
 * Carries out player actions by forwarding credit, item, collectible, mission, quest and parcel
 * changes to the attached PlayerRecord, and reports quest progress for stable chores, treats,
 * denied missions and parcel unlocks. The Record setter keeps a two-way link between player and
 * record. Ending a day runs in a fixed order: TryCycleDay checks the stable through CanCycleDay,
 * collects the missions that can finish and finishes them one by one in a coroutine. It then calls
 * EndDayInternal, which cycles the record's day before StartDayInternal tells MissionManager.
 * Nearly every member is virtual, so subclasses can change any step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Quests;
using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;
using HorseHotel.GameLogic.Stable;
using HorseHotel.GameLogic.World;
using HorseHotel.GameLogic.World.Paddock;
using HorseHotel.Platform;
using elbeRo.General;

namespace HorseHotel.GameLogic.Player
{
    public abstract class AbstractPlayer : IPlayer
    {
        private PlayerRecord playerRecord;

        public virtual PlayerRecord Record
        {
            get { return playerRecord; }
            // Clears the old record's back-reference before attaching the new one, so a replaced
            // record no longer points at this player; assigning null just detaches.
            protected set
            {
                // clear old record
                if (playerRecord != null)
                {
                    playerRecord.Player = null;
                }

                playerRecord = value;

                if (playerRecord != null)
                {
                    playerRecord.Player = this;
                }
            }
        }

        public bool IsLocalPlayer
        {
            // Uses the is operator, so subclasses of LocalPlayer also count as local.
            get { return this is LocalPlayer; }
        }

        public virtual void AddCredits(int credits)
        {
            Record.AddCredits(credits);
        }

        public virtual void SetCredits(int credits)
        {
            Record.SetCredits(credits);
        }

        /// <summary>
        /// Returns whatever TryRemoveCredits reports, so callers must check the result before
        /// treating the credits as spent.
        /// </summary>
        public virtual bool RemoveCredits(int credits)
        {
            return Record.TryRemoveCredits(credits);
        }

        public virtual bool CanAfford(int costs)
        {
            return Record.CanAfford(costs);
        }

        public virtual bool AddItem(ItemRecord itemRecord)
        {
            return Record.AddItem(itemRecord);
        }

        public virtual bool RemoveItem(ItemRecord itemRecord)
        {
            return Record.RemoveItem(itemRecord);
        }

        /// <summary>
        /// Searches the record's live item collection; the player keeps no copy of its own.
        /// </summary>
        public List<ItemRecord> FindAllItems(Predicate<ItemRecord> predicate)
        {
            return Record.Items.FindAll(predicate);
        }

        public ItemRecord FindFirstItem(Predicate<ItemRecord> predicate)
        {
            return Record.Items.FindFirst(predicate);
        }

        public virtual bool AddCollectible(CollectibleRecord collectibleRecord)
        {
            return Record.AddCollectible(collectibleRecord);
        }

        public virtual bool RemoveCollectible(CollectibleRecord collectibleRecord)
        {
            return Record.RemoveCollectible(collectibleRecord);
        }

        public virtual bool Collect(CollectibleRecord collectibleRecord)
        {
            return Record.OnCollectedItem(collectibleRecord);
        }

        /// <summary>
        /// Acts only while the stable lacks food, so a second call returns false and reports no
        /// more progress; each success reports one StableGoal step tagged "food".
        /// </summary>
        public virtual bool GiveFood(StableRecord stable)
        {
            bool result = false;
            if (!stable.HasFood)
            {
                stable.GiveFood(true);
                QuestManager.ReportQuestProgress(
                    QuestProgress.Create<StableGoal>(1).AddParameter("record", stable).AddParameter("trigger", "food"));

                result = true;
            }

            return result;
        }

        public virtual bool GiveWater(StableRecord stable)
        {
            bool result = false;
            if (!stable.HasWater)
            {
                stable.GiveWater(true);
                QuestManager.ReportQuestProgress(
                    QuestProgress.Create<StableGoal>(1).AddParameter("record", stable).AddParameter("trigger", "water"));

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Same pattern as GiveFood, with the "clean" trigger and IsClean as the guard.
        /// </summary>
        public virtual bool RemoveDirt(StableRecord stable)
        {
            bool result = false;
            if (!stable.IsClean)
            {
                stable.RemoveDirt(true);
                QuestManager.ReportQuestProgress(
                    QuestProgress.Create<StableGoal>(1).AddParameter("record", stable).AddParameter("trigger", "clean"));

                result = true;
            }

            return result;
        }

        public virtual bool GiveTreat(HorseRecord horseRecord, ItemRecord treat)
        {
            // Both records are tested through their bool conversion, and the treat is taken from
            // the inventory first; if that removal fails, the horse gets nothing and no progress
            // or tracking is logged.
            if (horseRecord && treat && RemoveItem(treat))
            {
                horseRecord.GiveTreat(treat);
                QuestManager.ReportQuestProgress(
                    QuestProgress.Create<TreatGoal>(1)
                        .AddParameter("record", treat));

                Tracking.LogTreatUsed(treat.ItemSettings);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs synchronously: the callback gets the same result this method turns into its bool
        /// return value.
        /// </summary>
        public virtual bool TryAcceptMission(MissionRecord missionRecord, Action<MissionAcceptResult> callback)
        {
            MissionAcceptResult result = AcceptMission(missionRecord);
            if (callback != null)
            {
                callback(result);
            }

            return (result == MissionAcceptResult.Accepted);
        }

        /// <summary>
        /// Finishes missions strictly one at a time. It takes the first entry, waits a frame at a
        /// time until the callback fires, and the callback drops that entry whatever error it
        /// carries, so the passed list shrinks by one each pass. In this class TryFinishMission
        /// calls back at once, so waiting is already false and no frame is yielded; an override
        /// that calls back later makes the coroutine wait.
        /// </summary>
        private IEnumerator FinishMissionsInternal(List<MissionRecord> missions)
        {
            while (missions.Count > 0)
            {
                MissionRecord mission = missions[0];
                bool waiting = true;

                TryFinishMission(mission, (error) =>
                {
                    missions.Remove(mission);
                    waiting = false;
                });

                while (waiting)
                {
                    yield return null;
                }
            }
        }

        public virtual void TryFinishMission(MissionRecord missionRecord, Action<MissionFinishError> callback)
        {
            MissionFinishError result = FinishMission(missionRecord);
            if (callback != null)
            {
                callback(result);
            }
        }

        public virtual MissionAcceptResult AcceptMission(MissionRecord missionRecord)
        {
            // The horse is added only after the mission is accepted, so a failed AddMission leaves
            // the horses unchanged.
            if (Record.AddMission(missionRecord))
            {
                Record.AddHorse(missionRecord.Horse);
                return MissionAcceptResult.Accepted;
            }

            return MissionAcceptResult.Failed;
        }

        public virtual void DenyMission(MissionRecord missionRecord)
        {
            // Send in progress report to make sure we don't loose the mission which for one reason
            // or another was not given to the player
            QuestManager.ReportQuestProgress(
                QuestProgress.Create<MissionGoal>(1).AddParameter("record", missionRecord).AddParameter("trigger", "deny"));
        }

        /// <summary>
        /// The reward and horse removal happen only when the mission was actually removed. The
        /// return value comes from CanFinish alone, so None can come back even if RemoveMission
        /// returned false.
        /// </summary>
        public virtual MissionFinishError FinishMission(MissionRecord missionRecord)
        {
            MissionFinishError result = missionRecord.CanFinish();
            if (result == MissionFinishError.None)
            {
                if (Record.RemoveMission(missionRecord))
                {
                    AddMissionReward(missionRecord);
                    Record.RemoveHorse(missionRecord.Horse);
                }
            }

            return result;
        }

        public virtual void AddMissionReward(MissionRecord missionRecord)
        {
            // Goes through the virtual AddCredits, so subclass overrides also apply to mission
            // rewards.
            AddCredits(missionRecord.GetReward());
        }

        public virtual void OnMissionFinished(MissionRecord missionRecord)
        {

        }

        /// <summary>
        /// Flags are combined bitwise; for example, a stable that has food but no water and is
        /// dirty gives HorseNeedsWater | StableIsDirty. The checks run only when
        /// LocalPlayer.Instance has active horses; with zero active horses the result is None.
        /// </summary>
        public virtual CycleDayError CanCycleDay()
        {
            CycleDayError result = CycleDayError.None;
            if (LocalPlayer.Instance.ActiveHorsesCount > 0)
            {
                if (!Record.Stable.HasFood)
                {
                    result |= CycleDayError.HorseNeedsFood;
                }

                if (!Record.Stable.HasWater)
                {
                    result |= CycleDayError.HorseNeedsWater;
                }

                if (!Record.Stable.IsClean)
                {
                    result |= CycleDayError.StableIsDirty;
                }
            }

            return result;
        }

        /// <summary>
        /// A None result means the day change has started, not that it has finished, because the
        /// coroutine can complete later.
        /// </summary>
        public virtual CycleDayError TryCycleDay()
        {
            CycleDayError result = CanCycleDay();
            if (result == CycleDayError.None)
            {
                // Takes a snapshot of the missions that can finish at this moment; the coroutine
                // removes entries from this list, not from Record.Missions.
                List<MissionRecord> finishedMissions = Record.Missions.FindAll(m => m.CanFinish() == MissionFinishError.None);

                // The lambda runs EndDayInternal, so the day ends only after the mission-finishing
                // loop has run.
                Coroutine.Create(FinishMissionsInternal(finishedMissions), true, (x) =>
                                                                                 {
                    EndDayInternal();
                    
                });
            }

            return result;
        }

        /// <summary>
        /// The record cycles its day before the new day starts, so MissionManager sees state that
        /// has already been updated.
        /// </summary>
        protected virtual void EndDayInternal()
        {
            Record.OnDayCycled();
            StartDayInternal();
        }

        protected virtual void StartDayInternal()
        {
            MissionManager.OnDayCycled(this);
        }

        public virtual bool AcceptQuest(QuestRecord questRecord)
        {
            return Record.AddQuest(questRecord);
        }

        /// <summary>
        /// Pays the credits first, then adds one new ItemRecord for each entry in RewardItems; the
        /// results of AddItem are ignored.
        /// </summary>
        public virtual void AddQuestReward(QuestRecord record)
        {
            var quest = record.Settings;
            AddCredits(quest.RewardCredits);
            
            var items = quest.RewardItems;
            for (int i = 0; i < items.Count; ++i)
            {
                AddItem(new ItemRecord(items[i]));
            }
        }

        public virtual void OnQuestSucceeded(QuestRecord questRecord)
        {
        }

        /// <summary>
        /// The reward and the follow-up quest apply only when the quest was in the record. The
        /// returned value is true even when the database has no next quest.
        /// </summary>
        public virtual bool FinishQuest(QuestRecord questRecord)
        {
            bool result = false;
            if (Record.RemoveQuest(questRecord))
            {
                AddQuestReward(questRecord);

                //add new quest from database
                var next = QuestDatabase.GetNextQuest();

                if (next != null)
                {
                    // The next quest starts with the cycle count the record's quest collection
                    // holds for it.
                    var cycles = Record.Quests.GetQuestCycles(next);
                    AcceptQuest(new QuestRecord(next, cycles));
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// The unlock is recorded before progress is reported, and the "Unlock" report carries no
        /// record parameter.
        /// </summary>
        public virtual void UnlockParcel(ParcelSettings settings)
        {
            Record.UnlockParcel(settings);
            QuestManager.ReportQuestProgress(
                QuestProgress.Create<ParcelGoal>(1).AddParameter("trigger", "Unlock"));
        }

        /// <summary>
        /// Takes params, so it accepts any number of settings, including none, and passes the array
        /// straight to the record.
        /// </summary>
        public virtual void UnlockHorses(params HorseSettings[] horses)
        {
            Record.UnlockHorses(horses);
        }
    }
}
