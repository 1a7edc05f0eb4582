/*
 * Holds one player's saved game state (name, gender, credits, day count, timestamps, and the
 * horse, parcel, stable, mission, item, collectible, tutorial, horse-setting and quest stores) and
 * is the path through which game code changes that state. Changes to credits and days raise a
 * PlayerRecordEvent, and inventory changes raise item added or removed events. Mission changes
 * report progress to QuestManager, and the mission goal controllers later match that progress on
 * its "trigger" value. ToByteArray saves the record and FromByteArray restores it through a binder
 * that refuses any type outside a fixed list. The Player reference is not saved, so it must be set
 * again after a load before events carry it.
 */
#region Using Directives

using HorseHotel.Database;
using HorseHotel.Events.Player;
using HorseHotel.GameLogic.Agent;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Minigames.StateMachine;
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Player.Progress;
using HorseHotel.GameLogic.Quests;
using HorseHotel.GameLogic.Quests.Records;
using HorseHotel.GameLogic.Stable;
using HorseHotel.GameLogic.World;
using HorseHotel.GameLogic.World.Buildings.Stable;
using HorseHotel.GameLogic.World.Paddock;
using elbeRo;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Serialization;
using elbeRo.StateMachine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Database = HorseHotel.Database;

#endregion

namespace HorseHotel.GameLogic.Player
{
    /// <summary>
    /// Attributes for BinaryFormatter (Serializable) and DataContractSerializer (DataContract,
    /// DataMember, KnownType) are both applied, and SerializeField also exposes the fields to
    /// Unity's serializer, so a new field needs the matching attributes for each of these to pick
    /// it up.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(HorseRecord))]
    [KnownType(typeof(Gender))]
    public sealed class PlayerRecord : SerializedUnique
    {
        [SerializeField, DataMember] string name = string.Empty;
        [SerializeField, DataMember] Gender gender = Gender.Male;

        [SerializeField, DataMember] int credits;
        [SerializeField, DataMember] int days = 1;

        [SerializeField, DataMember] DateTime creationTime;
        [SerializeField, DataMember] DateTime timeStamp;
        [SerializeField, DataMember] DateTime nextCollectibleSpawnTime;
        [SerializeField, DataMember] DateTime nextSpinTime;
        /// <summary>
        /// OptionalField lets BinaryFormatter read a stream that lacks this field without throwing;
        /// the count then stays 0.
        /// </summary>
        [SerializeField, DataMember, OptionalField(VersionAdded = 2)] int numCollectedItems;

        [SerializeField, DataMember] HorseRuntimeDatabase horses = new HorseRuntimeDatabase();
        [SerializeField, DataMember] Stack<HorseType> preferredHorseTypes = new Stack<HorseType>();


        [SerializeField, DataMember] ParcelRuntimeDatabase parcels = new ParcelRuntimeDatabase();


        [SerializeField, DataMember] StableRecord stable = new StableRecord();
        [SerializeField, DataMember] MissionRuntimeDatabase missions = new MissionRuntimeDatabase();
        [SerializeField, DataMember] ItemRuntimeDatabase items = new ItemRuntimeDatabase();
        [SerializeField, DataMember] List<CollectibleRecord> collectibles = new List<CollectibleRecord>();
        [SerializeField, DataMember] TutorialRuntimeDatabase tutorials = new TutorialRuntimeDatabase();
        [SerializeField, DataMember] HorseSettingsRuntimeDatabase horseSettings = new HorseSettingsRuntimeDatabase();
        [SerializeField, DataMember] Database.QuestRuntimeDatabase quests = new QuestRuntimeDatabase();
        [SerializeField, DataMember] int lastQuestChainIndex = -1;

        /// <summary>
        /// Not serialized, so it is null on any record restored from bytes until the Player setter
        /// is called; events sent before that carry a null Player.
        /// </summary>
        [NonSerialized, IgnoreDataMember] IPlayer player;

        /// <summary>
        /// BinaryFormatter builds restored objects without running constructors or field
        /// initializers, so this body, including the PlayerPrefsEvent listener, runs only for
        /// records created in code, not for loaded ones.
        /// </summary>
        public PlayerRecord(string name = "", Gender gender = Gender.Male, int initialCredits = 0)
        {
            this.name = name;
            this.gender = gender;
            days = 1;

            credits = initialCredits;
            // All four timestamps are set from the same local clock reading, so a new player can
            // spin and spawn collectibles at once if those checks compare against now.
            timeStamp = DateTime.Now;
            creationTime = DateTime.Now;
            nextSpinTime = DateTime.Now;
            nextCollectibleSpawnTime = DateTime.Now;

            EventSystem.Instance.AddListener<PlayerPrefsEvent>(HandlePlayerPrefsEvent);
        }

        [IgnoreDataMember]
        public IPlayer Player
        {
            get
            {
                return this.player;
            }
            set
            {
                this.player = value;
            }
        }

        [IgnoreDataMember]
        public int Credits
        {
            get
            {
                return this.credits;
            }
        }

        [IgnoreDataMember]
        public int Days
        {
            get
            {
                return this.days;
            }
        }

        [IgnoreDataMember]
        public DateTime CreationTime
        {
            get
            {
                return this.creationTime;
            }
        }

        /// <summary>
        /// Measures wall-clock time since creation, not time spent in the game: a record created
        /// three days ago reports three days however long the game actually ran.
        /// </summary>
        [IgnoreDataMember]
        public TimeSpan TotalPlaytime
        {
            get
            {
                return DateTime.Now - this.creationTime;
            }
        }

        [IgnoreDataMember]
        public HorseRuntimeDatabase Horses
        {
            get
            {
                return this.horses;
            }
        }

        /// <summary>
        /// The setter replaces the whole stack, so code still holding the previous stack no longer
        /// sees changes made through this property.
        /// </summary>
        [IgnoreDataMember]
        public Stack<HorseType> PreferredHorseTypes
        {
            get
            {
                return this.preferredHorseTypes;
            }
            set
            {
                this.preferredHorseTypes = value;
            }
        }

        [IgnoreDataMember]
        public ParcelRuntimeDatabase Parcels
        {
            get
            {
                return this.parcels;
            }
        }

        [IgnoreDataMember]
        public StableRecord Stable
        {
            get
            {
                return this.stable;
            }
        }

        [IgnoreDataMember]
        public HorseSettingsRuntimeDatabase HorseSettings
        {
            get
            {
                return this.horseSettings;
            }
        }

        [IgnoreDataMember]
        public MissionRuntimeDatabase Missions
        {
            get
            {
                return this.missions;
            }
        }

        [IgnoreDataMember]
        public ItemRuntimeDatabase Items
        {
            get
            {
                return this.items;
            }
        }

        [IgnoreDataMember]
        public List<CollectibleRecord> Collectibles
        {
            get
            {
                return this.collectibles;
            }
        }

        [IgnoreDataMember]
        public DateTime NextCollectibleSpawn
        {
            get
            {
                return this.nextCollectibleSpawnTime;
            }
            set
            {
                this.nextCollectibleSpawnTime = value;
            }
        }

        /// <summary>
        /// With MaxCollectiblesSpawn at 5, a list of 4 allows one more and a list of 5 allows none;
        /// AddCollectible relies on this check.
        /// </summary>
        [IgnoreDataMember]
        public bool CanAddCollectible
        {
            get
            {
                return this.collectibles.Count < GameSettings.MaxCollectiblesSpawn;
            }
        }

        [IgnoreDataMember]
        public TutorialRuntimeDatabase Tutorials
        {
            get
            {
                return this.tutorials;
            }
        }

        [IgnoreDataMember]
        public QuestRuntimeDatabase Quests
        {
            get
            {
                return this.quests;
            }
        }

        [IgnoreDataMember]
        public DateTime NextSpinTime
        {
            get
            {
                return this.nextSpinTime;
            }
            set
            {
                this.nextSpinTime = value;
            }
        }

        [IgnoreDataMember]
        public int NumCollectedItems
        {
            get
            {
                return this.numCollectedItems;
            }
        }

        /// <summary>
        /// Builds a flag set by OR-ing the HorseType of every settings entry whose runtime record
        /// is unlocked. For example, if only the settings of types A and C are unlocked, the result
        /// is A | C, and it is 0 when none are.
        /// </summary>
        [IgnoreDataMember]
        public HorseType UnlockedHorseTypes
        {
            get
            {
                List<HorseSettings> allSettings = HorseDatabase.GetAllHorseSettings();
                HorseType result = 0;

                for (int i = 0; i < allSettings.Count; ++i)
                {
                    var record = this.HorseSettings.CreateOrLoad(allSettings[i]);
                    if (record.Unlocked)
                    {
                        result |= allSettings[i].HorseType;
                    }
                }

                return result;
            }
        }

        [IgnoreDataMember]
        public int LastQuestChainIndex
        {
            get
            {
                return this.lastQuestChainIndex;
            }
            set
            {
                this.lastQuestChainIndex = value;
            }
        }

        /// <summary>
        /// No bounds check is made, so a negative amount lowers the balance, below zero if it is
        /// large enough; a Credits event is sent in every case.
        /// </summary>
        public void AddCredits(int credits)
        {
            this.credits += credits;

            SendEvent(PlayerRecordEvent.RecordChangeType.Credits);
        }

        /// <summary>
        /// Overwrites the balance and sends a Credits event even when the value does not change.
        /// </summary>
        public void SetCredits(int credits)
        {
            this.credits = credits;

            SendEvent(PlayerRecordEvent.RecordChangeType.Credits);
        }

        /// <summary>
        /// With 100 credits, removing 30 leaves 70 and returns true. Removing 150 returns false,
        /// keeps 100 and sends no event.
        /// </summary>
        public bool TryRemoveCredits(int credits)
        {
            if (this.credits >= credits)
            {
                this.credits -= credits;

                SendEvent(PlayerRecordEvent.RecordChangeType.Credits);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same test as TryRemoveCredits but changes nothing.
        /// </summary>
        public bool CanAfford(int costs)
        {
            return this.credits >= costs;
        }

        /// <summary>
        /// Coin items never enter the inventory. Their value is converted to credits as Count times
        /// Price (3 coins at price 5 give 15), which sends a Credits event instead of
        /// ItemAddedEvent and always returns true. Other items go to the item store, and the event
        /// is sent only when that store accepts them.
        /// </summary>
        public bool AddItem(ItemRecord itemRecord)
        {
            bool result = true;

            var coinComponent = itemRecord.ItemSettings.GetComponent<CoinComponent>();
            if (coinComponent)
            {
                this.AddCredits(itemRecord.Count * itemRecord.ItemSettings.Price);
            }
            else
            {
                result = this.items.Add(itemRecord);
                if (result)
                {
                    EventSystem.Instance.SendEvent<Events.Player.Inventory.ItemAddedEvent>(e =>
                    {
                        e.Type = PlayerRecordEvent.RecordChangeType.Inventory;
                        e.Player = this.Player;
                        e.Item = itemRecord;
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike RemoveItem, this sends no event, so listeners are not told that the inventory
        /// emptied.
        /// </summary>
        public void ClearInventory()
        {
            this.items.Clear();
        }

        /// <summary>
        /// ItemRemovedEvent is raised only when the store reports a removal, so removing an absent
        /// item is silent and returns false.
        /// </summary>
        public bool RemoveItem(ItemRecord itemRecord)
        {
            bool result = this.items.Remove(itemRecord);
            if (result)
            {
                EventSystem.Instance.SendEvent<Events.Player.Inventory.ItemRemovedEvent>(e =>
                {
                    e.Type = PlayerRecordEvent.RecordChangeType.Inventory;
                    e.Player = this.Player;
                    e.Item = itemRecord;
                });
            }

            return result;
        }

        /// <summary>
        /// Rejects the collectible when the spawn limit is reached or the list already contains it,
        /// so the same collectible cannot be counted twice.
        /// </summary>
        public bool AddCollectible(CollectibleRecord collectible)
        {
            bool result = this.CanAddCollectible && !this.collectibles.Contains(collectible);
            if (result)
            {
                this.collectibles.Add(collectible);
            }

            return result;
        }

        /// <summary>
        /// Returns false for a collectible that is not in the list and leaves the list unchanged.
        /// </summary>
        public bool RemoveCollectible(CollectibleRecord collectible)
        {
            bool result = this.collectibles.Contains(collectible);
            if (result)
            {
                result = this.collectibles.Remove(collectible);
            }

            return result;
        }

        /// <summary>
        /// AddItem runs only after the collectible was found and removed, thanks to the
        /// short-circuit &amp;&amp;. The collected counter rises only when both steps succeed, so a
        /// collectible that is not in the list gives false and adds nothing.
        /// </summary>
        public bool OnCollectedItem(CollectibleRecord collectible)
        {
            bool result = this.RemoveCollectible(collectible) && this.AddItem(collectible.ItemRecord);
            if (result)
            {
                ++numCollectedItems;
            }

            return result;
        }

        /// <summary>
        /// Returns the first collectible in list order whose ItemRecord compares equal with ==, and
        /// sets the out value to null when none does.
        /// </summary>
        public bool TryGetCollectible(ItemRecord itemRecord, out CollectibleRecord collectibleRecord)
        {
            collectibleRecord = null;

            for (int i = 0; i < collectibles.Count; ++i)
            {
                if (this.collectibles[i].ItemRecord == itemRecord)
                {
                    collectibleRecord = collectibles[i];
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches on the spawnpoint settings id by string equality and returns the first hit in
        /// list order.
        /// </summary>
        public bool TryGetCollectible(string spawnpointGuid, out CollectibleRecord collectibleRecord)
        {
            collectibleRecord = null;

            for (int i = 0; i < collectibles.Count; ++i)
            {
                if (this.collectibles[i].SpawnpointSettingsId == spawnpointGuid)
                {
                    collectibleRecord = collectibles[i];
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Progress is reported only for a mission the store accepted, with trigger "accept", which
        /// MissionGoalController compares against a goal's Trigger.
        /// </summary>
        public bool AddMission(MissionRecord missionRecord)
        {
            bool result = this.Missions.Add(missionRecord);

            if (result)
            {
                QuestManager.ReportQuestProgress(HorseHotel.GameLogic.Quests.QuestProgress.Create<HorseHotel.GameLogic.Quests.Goals.MissionGoal>(1).AddParameter("record", missionRecord).AddParameter("trigger", "accept"));
            }

            return result;
        }

        /// <summary>
        /// Reports progress with trigger "finish" only when the store actually removed the mission.
        /// </summary>
        public bool RemoveMission(MissionRecord missionRecord)
        {
            bool result = this.Missions.Remove(missionRecord);

            if (result)
            {
                QuestManager.ReportQuestProgress(HorseHotel.GameLogic.Quests.QuestProgress.Create<HorseHotel.GameLogic.Quests.Goals.MissionGoal>(1).AddParameter("record", missionRecord).AddParameter("trigger", "finish"));
            }

            return result;
        }

        /// <summary>
        /// Shared by the credit, day and merge paths, and it stamps each event with the current
        /// Player, which can be null after a load.
        /// </summary>
        private void SendEvent(PlayerRecordEvent.RecordChangeType changeType)
        {
            EventSystem.Instance.SendEvent<Events.Player.PlayerRecordEvent>(e =>
            {
                e.Type = changeType;
                e.Player = this.Player;
            });
        }

        /// <summary>
        /// Lets callers write if (record) as a null test: a null reference converts to false and
        /// any instance converts to true.
        /// </summary>
        public static implicit operator bool(PlayerRecord record)
        {
            return !object.ReferenceEquals(record, null);
        }        

        private void HandlePlayerPrefsEvent(PlayerPrefsEvent @event)
        {
        }

        /// <summary>
        /// Does nothing when settings converts to false, for example when it is null. Otherwise it
        /// loads or creates the parcel's record and marks it unlocked, without sending an event.
        /// </summary>
        public void UnlockParcel(ParcelSettings settings)
        {
            if (settings)
            {
                ParcelRecord record = this.parcels.LoadOrCreateRecord(settings);
                record.IsUnlocked = true;
            }
        }

        /// <summary>
        /// A horse is added only if no horse with the same Guid is stored, so a second record with
        /// an existing Guid is refused with false.
        /// </summary>
        public bool AddHorse(HorseRecord horseRecord)
        {
            if (!horses.GetByGUID(horseRecord.Guid))
            {
                horses.Add(horseRecord);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts any number of settings, and entries whose runtime record converts to false are
        /// skipped, so the remaining ones are still unlocked.
        /// </summary>
        public void UnlockHorses(params HorseSettings[] horses)
        {
            for (int i = 0; i < horses.Length; ++i)
            {
                var setting = horses[i];

                var record = this.HorseSettings.CreateOrLoad(setting);
                if (record)
                {
                    record.Unlocked = true;
                }
            }
        }

        /// <summary>
        /// A horse counts as unlocked when its settings are unlocked by default or when the
        /// player's settings records mark it unlocked.
        /// </summary>
        public bool IsHorseUnlocked(HorseSettings horse)
        {
            return horse.Unlocked || HorseSettings.IsUnlocked(horse);
        }

        public bool RemoveHorse(HorseRecord horseRecord)
        {
            return horses.Remove(horseRecord);
        }

        /// <summary>
        /// Horses whose settings are Unique are never removed here and return false; RemoveHorse
        /// itself applies no such check.
        /// </summary>
        public bool TryRemoveHorse(HorseRecord horseRecord)
        {
            if (!horseRecord.Settings.Unique)
            {
                return this.RemoveHorse(horseRecord);
            }

            return false;
        }

        /// <summary>
        /// Returns this local record as it stands. cloudSave only changes the log text, and an Ok
        /// PlayerRecordEvent is sent whether or not it is null.
        /// </summary>
        public PlayerRecord MergeRecord(PlayerRecord cloudSave)
        {
            var result = PlayerRecordEvent.RecordChangeType.Ok;
            var message = string.Empty;

            Debug.Log("Merging with " + (cloudSave == null ? "null" : "cloudsave"));

            if (cloudSave != null)
            {
                message = "Merging Cloud Data with Local Data...\n\n";
            }

            SendEvent(result);
            return this;
        }

        /// <summary>
        /// Bytes written here load through FromByteArray only if every type in the object graph is
        /// also listed in SaveSerializationBinder.
        /// </summary>
        public byte[] ToByteArray()
        {
            var bf = new BinaryFormatter
            {
                Binder = new CustomSerializationBinder() //using custom serialization binder to handle assembly rerferece change issues
            };

            var ms = new MemoryStream();
            bf.Serialize(ms, this);
            return ms.ToArray();
        }

        /// <summary>
        /// Returns null when deserialization throws a SerializationException, which includes every
        /// type the binder refuses, or when the root object is not a PlayerRecord. Other exception
        /// types propagate to the caller. The restored record has no Player set.
        /// </summary>
        public static PlayerRecord FromByteArray(byte[] serializedData)
        {
            var bf = new BinaryFormatter
            {
                Binder = new SaveSerializationBinder() //binds as the custom binder does, but only the types a save holds
            };

            Stream memoryStream = new MemoryStream(serializedData);

            try
            {
                return bf.Deserialize(memoryStream) as PlayerRecord;
            }
            catch(SerializationException ex)
            {
                Debug.Log(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Resolves a type as CustomSerializationBinder does, and refuses every type that a save made by
        /// ToByteArray does not hold, so loading constructs nothing else.
        /// </summary>
        private sealed class SaveSerializationBinder : SerializationBinder
        {
            /// <summary>
            /// Must name every concrete type a saved graph contains, including the generic list and
            /// dictionary types and the string equality comparer stored with a
            /// Dictionary&lt;string, int&gt;. If a serialized field of an unlisted type is added,
            /// every save holding it fails to load and FromByteArray returns null.
            /// </summary>
            private static readonly HashSet<Type> savedTypes = new HashSet<Type>
            {
                typeof(PlayerRecord), typeof(Gender), typeof(Stack<HorseType>), typeof(HorseType), typeof(StableRecord),
                typeof(HorseRuntimeDatabase), typeof(List<HorseRecord>), typeof(HorseRecord), typeof(elbeRo.Database.AssetRef<HorseSettings>),
                typeof(HorseDisease), typeof(HorseAttributes), typeof(List<HorseAttribute>), typeof(HorseAttribute), typeof(HorseAttributeType),
                typeof(MissionRuntimeDatabase), typeof(List<MissionRecord>), typeof(MissionRecord), typeof(elbeRo.Database.AssetRef<MissionSettings>),
                typeof(HorseRecordRef), typeof(Owner.OwnerRecord), typeof(elbeRo.Database.AssetRef<Owner.OwnerSettings>),
                typeof(ParcelRuntimeDatabase), typeof(List<ParcelRecord>), typeof(ParcelRecord),
                typeof(ItemRuntimeDatabase), typeof(List<ItemRecord>), typeof(ItemRecord), typeof(ItemAttributes),
                typeof(List<CollectibleRecord>), typeof(CollectibleRecord), typeof(SerializedVector3), typeof(SerializedQuaternion),
                typeof(TutorialRuntimeDatabase), typeof(List<string>),
                typeof(HorseSettingsRuntimeDatabase), typeof(List<HorseSettingsRecord>), typeof(HorseSettingsRecord),
                typeof(QuestRuntimeDatabase), typeof(List<QuestRecord>), typeof(QuestRecord), typeof(elbeRo.Database.AssetRef<QuestSettings>),
                typeof(List<QuestGoalRecord>), typeof(QuestGoalRecord),
                typeof(Dictionary<string, int>), typeof(KeyValuePair<string, int>), Type.GetType("System.Collections.Generic.GenericEqualityComparer`1[System.String]")
            };

            private readonly CustomSerializationBinder binder = new CustomSerializationBinder();

            /// <summary>
            /// Resolves the name through CustomSerializationBinder first and then checks the result
            /// against the set. A name that does not resolve (null) or resolves to an unlisted type
            /// throws a SerializationException, which aborts the whole load.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = binder.BindToType(assemblyName, typeName);
                if (type == null || !savedTypes.Contains(type))
                {
                    throw new SerializationException("A player save holds no " + typeName);
                }

                return type;
            }
        }

        /// <summary>
        /// Advances each horse, then each mission, then the stable record, then the static
        /// StableController, and only then counts the day.
        /// </summary>
        public void OnDayCycled()
        {
            this.Horses.ForEach(horse => horse.OnDayCycled());
            this.Missions.ForEach(mission => mission.OnDayCycled());
            this.Stable.OnDayCycled();

            StableController.OnDayCycled();

            // Days begins at 1, so after the first cycle it reads 2. Because it increments last,
            // Days listeners see horses, missions and stable already advanced.
            ++days;

            SendEvent(PlayerRecordEvent.RecordChangeType.Days);
        }

        /// <summary>
        /// CanAddQuest is consulted first, and Add runs only when it passes.
        /// </summary>
        public bool AddQuest(QuestRecord quest)
        {
            return this.Quests.CanAddQuest(quest) && this.Quests.Add(quest);
        }

        public bool RemoveQuest(QuestRecord quest)
        {
            return this.Quests.Remove(quest);
        }

        public bool HasNewQuests()
        {
            return this.Quests.HasNewQuests();
        }

        public bool HasSucceededQuests()
        {
            return this.Quests.HasSucceededQuests();
        }
    }
}
