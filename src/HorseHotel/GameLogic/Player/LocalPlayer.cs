using System;
using HorseHotel.Events.Player;
using HorseHotel.Events.Player.Inventory;
using HorseHotel.Events.Quests;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Quests;
using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;
using HorseHotel.GameLogic.World;
using HorseHotel.GameLogic.World.Paddock;
using HorseHotel.Platform;
using HorseHotel.UI.Dialogs;
using elbeRo.Database;
using elbeRo.EventSystems;

namespace HorseHotel.GameLogic.Player
{
    /// <summary>
    /// The player on this device. The game's start creates it with Create; Load (Play) loads the
    /// saved record or makes a new one and sets up the world, Shutdown (Home) saves and tears the
    /// world down. Accepting and finishing missions and the night go through their dialogs.
    /// </summary>
    public sealed class LocalPlayer : AbstractPlayer
    {
        /// <summary>
        /// PlayerPrefs key of the saved record (PlayerRecord.ToByteArray as base64).
        /// </summary>
        public const string SaveKey = "HorseHotel.PlayerRecord";

        public static LocalPlayer Instance { get; private set; }

        public static event Action<ItemRecord> OnItemAdded;
        public static event Action<ItemRecord> OnItemRemoved;

        private LocalPlayer()
        {
            EventSystem.Instance.AddListener<ItemAddedEvent>(HandleItemAddedEvent);
            EventSystem.Instance.AddListener<ItemRemovedEvent>(HandleItemRemovedEvent);
            EventSystem.Instance.AddListener<QuestChangedEvent>(HandleQuestChangedEvent);
        }

        public bool IsInitialized { get; private set; }

        public bool WatchedRewardedVideo { get; set; }

        public int ActiveHorsesCount
        {
            get { return Record.Horses.Count; }
        }

        /// <summary>
        /// One slot per unlocked parcel that gives a horse slot.
        /// </summary>
        public int AvailableHorseSlots
        {
            get
            {
                int slots = 0;
                AbstractGenericObjectDatabase<ParcelSettings> database;
                if (RuntimeDatabaseManager.TryGetDatabase(out database))
                {
                    var parcels = database.FindAll(parcel => parcel.UnlocksHorseSlot);
                    for (int i = 0; i < parcels.Count; ++i)
                    {
                        if (Record.Parcels.LoadOrCreateRecord(parcels[i]).IsUnlocked)
                        {
                            ++slots;
                        }
                    }
                }

                return slots;
            }
        }

        public bool HasFood
        {
            get { return Record.Stable.HasFood; }
        }

        public bool HasWater
        {
            get { return Record.Stable.HasWater; }
        }

        public bool IsClean
        {
            get { return Record.Stable.IsClean; }
        }

        /// <summary>
        /// Creates the local player and makes it the Instance.
        /// </summary>
        public static LocalPlayer Create()
        {
            Instance = new LocalPlayer();
            return Instance;
        }

        /// <summary>
        /// The saved record, or null when there is none or it cannot be read.
        /// </summary>
        public static PlayerRecord LoadRecord()
        {
            string data = UnityEngine.PlayerPrefs.GetString(SaveKey, string.Empty);
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }

            try
            {
                return PlayerRecord.FromByteArray(Convert.FromBase64String(data));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Loads the saved record, or starts a new one with the first quest of the chain (horses
        /// start unlocked as their settings say), then sets up the world.
        /// </summary>
        public void Load()
        {
            PlayerRecord record = LoadRecord();
            if (record != null)
            {
                Record = record;
            }
            else
            {
                Record = new PlayerRecord();

                QuestSettings firstQuest = QuestDatabase.GetNextQuest();
                if (firstQuest != null)
                {
                    AcceptQuest(new QuestRecord(firstQuest, Record.Quests.GetQuestCycles(firstQuest)));
                }
            }

            InitializeWorld();

            IsInitialized = true;
            EventSystem.Instance.SendEvent<PlayerInitializedEvent>();
        }

        /// <summary>
        /// Saves the record and tears the world down.
        /// </summary>
        public void Shutdown()
        {
            Save();

            ParcelManager.Shutdown();
            if (CollectiblesManager.Instance != null)
            {
                CollectiblesManager.Shutdown();
            }
            MissionManager.Shutdown();
            QuestManager.Shutdown();
            HorseManager.DespawnAllHorses();

            IsInitialized = false;
        }

        public void Save()
        {
            UnityEngine.PlayerPrefs.SetString(SaveKey, Convert.ToBase64String(Record.ToByteArray()));
            UnityEngine.PlayerPrefs.Save();
        }

        /// <summary>
        /// Binds the scene's parcels and collectibles, enables the missions of the day cycle, routes
        /// quest progress to this player and spawns its horses.
        /// </summary>
        public void InitializeWorld()
        {
            ParcelManager.Initialize(this);
            if (CollectiblesManager.Instance != null)
            {
                CollectiblesManager.Initialize(this);
            }
            MissionManager.Initialize(this);
            QuestManager.Initialize(this);

            Record.Horses.ForEach(horse => HorseManager.SpawnHorse(horse));
        }

        public void ClearWorld()
        {
            ParcelManager.Clear();
            CollectiblesManager.Clear();
            MissionManager.Clear();
            HorseManager.DespawnAllHorses();
        }

        /// <summary>
        /// The wheel was spun: the next spin is due after the daily spin interval.
        /// </summary>
        public void OnDailySpin()
        {
            Record.NextSpinTime = DateTime.Now + GameSettings.DailySpinInterval;

            Tracking.LogDailySpin();
        }

        /// <summary>
        /// Shows the mission start dialog; Accept accepts the mission, Skip denies it. The callback
        /// gets the result when the dialog answers, so this returns false.
        /// </summary>
        public override bool TryAcceptMission(MissionRecord missionRecord, Action<MissionAcceptResult> callback)
        {
            UIMissionStartDialog.Instance.Show(missionRecord, accepted =>
            {
                MissionAcceptResult result = MissionAcceptResult.Failed;
                if (accepted)
                {
                    result = AcceptMission(missionRecord);
                    Tracking.LogMissionStart(missionRecord);
                }
                else
                {
                    DenyMission(missionRecord);
                }

                if (callback != null)
                {
                    callback(result);
                }
            });

            return false;
        }

        /// <summary>
        /// Shows the mission finish dialog; the mission is finished (and its reward, doubled after
        /// a rewarded video, paid) when the dialog hides.
        /// </summary>
        public override void TryFinishMission(MissionRecord missionRecord, Action<MissionFinishError> callback)
        {
            WatchedRewardedVideo = false;

            UIMissionFinishDialog.Instance.Show(missionRecord, () =>
            {
                Tracking.LogMissionFinished(WatchedRewardedVideo, GetHappiness(missionRecord.Horse));

                base.TryFinishMission(missionRecord, callback);
            });
        }

        /// <summary>
        /// A guest horse that leaves the stable also leaves the scene.
        /// </summary>
        public override MissionFinishError FinishMission(MissionRecord missionRecord)
        {
            MissionFinishError result = base.FinishMission(missionRecord);

            HorseRecord horse = missionRecord.Horse;
            if (horse && !Record.Horses.GetByGUID(horse.Guid))
            {
                HorseManager.DespawnHorse(horse);
            }

            return result;
        }

        /// <summary>
        /// A day the stable blocks opens the stable minigame.
        /// </summary>
        public override CycleDayError TryCycleDay()
        {
            CycleDayError result = base.TryCycleDay();
            if (result != CycleDayError.None && MinigameDatabase.StableMinigame)
            {
                MinigameRuntimeManager.StartMinigame(MinigameDatabase.StableMinigame, null);
            }

            return result;
        }

        /// <summary>
        /// The night: the day cycles while the day cycle dialog is shown, the next day starts when
        /// it has hidden.
        /// </summary>
        protected override void EndDayInternal()
        {
            UIDayCycleDialog.Instance.Show(() =>
            {
                Record.OnDayCycled();

                UIDayCycleDialog.Instance.Hide(StartDayInternal);
            });
        }

        /// <summary>
        /// Collecting reports progress for collectible goals, with the collectible under "record"
        /// as every reporter passes its record.
        /// </summary>
        public override bool Collect(CollectibleRecord collectibleRecord)
        {
            bool result = base.Collect(collectibleRecord);
            if (result)
            {
                QuestManager.ReportQuestProgress(
                    QuestProgress.Create<CollectibleGoal>(1).AddParameter("record", collectibleRecord));
            }

            return result;
        }

        public override bool AcceptQuest(QuestRecord questRecord)
        {
            bool result = base.AcceptQuest(questRecord);
            if (result)
            {
                EventSystem.Instance.SendEvent<QuestStarted>();
            }

            return result;
        }

        public override bool FinishQuest(QuestRecord questRecord)
        {
            bool result = base.FinishQuest(questRecord);
            if (result)
            {
                EventSystem.Instance.SendEvent<QuestFinished>();
            }

            return result;
        }

        /// <summary>
        /// The mean of the horse's attributes, 0 to 100.
        /// </summary>
        private static int GetHappiness(HorseRecord horse)
        {
            var attributes = horse.Attributes.All;
            if (attributes.Count == 0)
            {
                return 0;
            }

            int sum = 0;
            for (int i = 0; i < attributes.Count; ++i)
            {
                sum += attributes[i].Value;
            }

            return sum / attributes.Count;
        }

        private void HandleItemAddedEvent(ItemAddedEvent @event)
        {
            if (@event.Player == this && OnItemAdded != null)
            {
                OnItemAdded(@event.Item);
            }
        }

        /// <summary>
        /// Progress on one of this player's quests pops up the quest update dialog.
        /// </summary>
        private void HandleQuestChangedEvent(QuestChangedEvent @event)
        {
            if (Record && Record.Quests.FindFirst(quest => quest == @event.Quest) != null)
            {
                UIQuestUpdateDialog.Instance.Show(@event.Quest);
            }
        }

        private void HandleItemRemovedEvent(ItemRemovedEvent @event)
        {
            if (@event.Player == this && OnItemRemoved != null)
            {
                OnItemRemoved(@event.Item);
            }
        }
    }
}
