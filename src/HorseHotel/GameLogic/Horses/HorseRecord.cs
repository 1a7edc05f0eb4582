/*
 * Holds the saved state of one horse. Its fields go into both Unity serialization and the data
 * contract, while the controller link is excluded from both and is set by HorseController only
 * while the horse is spawned. Treats raise attributes through the item's HorseAttributeComponent,
 * and OnDayCycled clears the daily medicine flag.
 */
using System;
using System.Runtime.Serialization;
using HorseHotel.GameLogic.Agent;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Missions;
using elbeRo.Database;
using elbeRo.Localization;
using UnityEngine;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// Saved state of a horse: settings, name, gender, disease, attributes, its mission and the
    /// day's care. The controller link exists only while the horse is spawned.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class HorseRecord : AbstractAgentRecord
    {
        /// <summary>
        /// Assigned from a HorseSettings in the constructor and returned as one by Settings, so
        /// AssetRef converts both ways.
        /// </summary>
        [SerializeField, DataMember] private AssetRef<HorseSettings> horseSettings;

        /// <summary>
        /// Holds the name's localization ID.
        /// </summary>
        [SerializeField, DataMember] private string name;
        [SerializeField, DataMember] private Gender gender;
        [SerializeField, DataMember] private HorseDisease disease;
        [SerializeField, DataMember] private HorseAttributes attributes;
        [SerializeField, DataMember] private MissionRecord mission;
        [SerializeField, DataMember] private bool recievedMedicineToday;

        /// <summary>
        /// This is not saved, so a loaded record starts unlinked and HorseManager.SpawnHorse
        /// creates a new agent for it.
        /// </summary>
        [NonSerialized, IgnoreDataMember] private IAgentController controller;

        public HorseRecord(HorseSettings settings, string name, Gender gender, HorseDisease disease, HorseAttributes attributes)
        {
            this.horseSettings = settings;
            this.name = name;
            this.gender = gender;
            this.disease = disease;
            this.attributes = attributes;
        }

        [IgnoreDataMember]
        public HorseSettings Settings
        {
            get { return horseSettings; }
        }

        [IgnoreDataMember]
        public Gender Gender
        {
            get { return gender; }
        }

        [IgnoreDataMember]
        public HorseAttributes Attributes
        {
            get { return attributes; }
        }

        [IgnoreDataMember]
        public MissionRecord Mission
        {
            get { return mission; }
            set { mission = value; }
        }

        [IgnoreDataMember]
        public bool RecievedMedicineToday
        {
            get { return recievedMedicineToday; }
            set { recievedMedicineToday = value; }
        }

        /// <summary>
        /// A horse without energy left is tired.
        /// </summary>
        [IgnoreDataMember]
        public bool IsTired
        {
            get
            {
                HorseAttribute energy = attributes.GetAttribute(HorseAttributeType.Energy);
                // Only an Energy attribute that exists and is at 0 counts, so a horse without one
                // is never tired. Because Value is clamped, the <= check acts as == 0.
                return energy != null && energy.Value <= HorseAttribute.MinValue;
            }
        }

        [IgnoreDataMember]
        public override IAgentController Controller
        {
            get { return controller; }
            set { controller = value; }
        }

        [IgnoreDataMember]
        public override IAgent Agent
        {
            // Null while the horse is not spawned.
            get { return controller != null ? controller.Agent : null; }
        }

        public string GetLocalizedName()
        {
            // The stored name is a localization ID; Localizer.Get turns it into text.
            return Localizer.Get(name);
        }

        /// <summary>
        /// Adds the treat's stats to every attribute named in its HorseAttributeComponent mask.
        /// </summary>
        public void GiveTreat(ItemRecord treat)
        {
            // Items without a HorseAttributeComponent change nothing.
            HorseAttributeComponent component = treat.ItemSettings.GetComponent<HorseAttributeComponent>();
            if (component)
            {
                for (int i = 0; i < attributes.All.Count; ++i)
                {
                    HorseAttribute attribute = attributes.All[i];
                    // AttributeType is a flag mask. With Care | Energy and StatsAmount 10, Care
                    // goes from 50 to 60 and Energy from 95 to 100 because the setter clamps;
                    // other attributes stay as they are.
                    if ((component.AttributeType & attribute.Type) != 0)
                    {
                        attribute.Value += component.StatsAmount;
                    }
                }
            }
        }

        public void OnDayCycled()
        {
            // Resets only the medicine flag; attributes do not change here.
            recievedMedicineToday = false;
        }
    }
}
