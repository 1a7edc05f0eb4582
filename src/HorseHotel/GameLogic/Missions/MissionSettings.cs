/*
 * Authoring asset for one mission type. It holds eligibility flags, briefing and debriefing text
 * keys, allowed horse types, genders and diseases, a fixed or random horse, owner setups, the
 * reward and duration, and per-attribute ranges. MissionManager reads the ranges and masks when it
 * generates a record. The methods here resolve owners, names and horses, either fixed from the
 * asset or drawn at random from the runtime databases. Owner resolution throws an exception when a
 * setup yields no owner.
 */
#region

using System;
using HorseHotel.GameLogic.Agent;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Owner;
using HorseHotel.GameLogic.Player;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Attributes;
using elbeRo.Database;
using elbeRo.Extensions;
using elbeRo.General;
using UnityEngine;

#endregion



namespace HorseHotel.GameLogic.Missions {
    public sealed class MissionSettings : IdAsset {
        [SerializeField]
        private bool unique;

        [SerializeField]
        private bool exclusivelyTutorialMission;

        [SerializeField]
        [Header( "Basic Settings")]
        [LocalizedString( order = 1 )]
        private string briefing;

        [SerializeField]
        [EnumFlagMask]
        private HorseType horseType;

        /// <summary>
        /// Used only when randomHorse is false or when no unlocked horse of the requested type
        /// exists.
        /// </summary>
        [SerializeField]
        [HideIf( "randomHorse", true )]
        private HorseSettings horse;

        [SerializeField]
        [LocalizedString]
        private string horseName;


        [SerializeField]
        [Header( "Owner Settings" )]
        private OwnerSetup ownerSetup;

        [SerializeField]
        [Tooltip( "If the target owner should differ from the initial owner, enable this option." )]
        private bool useNewOwner;

        [SerializeField]
        [HideIf( "useNewOwner", false )]
        private OwnerSetup newOwnerSetup;


        /// <summary>
        /// Per-success text keys, read only when useDefaultReward is false. success indexes the
        /// array directly, so with four slots it must lie in 0–3.
        /// </summary>
        [SerializeField]
        [VerifyContiguous]
        private string[] debriefing = new string[4];

        /// <summary>
        /// Also decides whether debriefing keys come from GameSettings or from the debriefing
        /// array.
        /// </summary>
        [SerializeField]
        private bool useDefaultReward = true;

        [SerializeField]
        private bool canBeSkipped = true;

        [SerializeField]
        [MinMaxRange( 1.0f, 5.0f )]
        private MinMaxInt duration = new MinMaxInt( 1, 5 );


        [SerializeField]
        [EnumFlagMask]
        [Header( "Horse Settings" )]
        private Gender gender = (Gender)(-1);

        [SerializeField]
        [EnumFlagMask]
        private HorseDisease disease = (HorseDisease)(-1);

        [SerializeField]
        [MinMaxRange( 0.0f, 100.0f )]
        private MinMaxInt healthMinMax = new MinMaxInt( 0, 100 );

        [SerializeField]
        [MinMaxRange( 0.0f, 100.0f )]
        private MinMaxInt trustMinMax = new MinMaxInt( 0, 100 );

        [SerializeField]
        [MinMaxRange( 0.0f, 100.0f )]
        private MinMaxInt agilityMinMax = new MinMaxInt( 0, 100 );

        [SerializeField]
        [MinMaxRange( 0.0f, 100.0f )]
        private MinMaxInt strengthMinMax = new MinMaxInt( 0, 100 );

        [SerializeField]
        [MinMaxRange( 0.0f, 100.0f )]
        private MinMaxInt careMinMax = new MinMaxInt( 0, 100 );

        [SerializeField]
        [MinMaxRange( 0.0f, 100.0f )]
        private MinMaxInt energyMinMax = new MinMaxInt( 0, 100 );

        [SerializeField]
        [Tooltip( "Enable this option if the horse should be randomly chosen." )]
        private bool randomHorse = true;

        [SerializeField]
        [Tooltip( "Enable this option if the horse should get a specific name." )]
        private bool randomHorseName = true;

        [SerializeField]
        private int rewardCredits = 100;
        
        public string Briefing => briefing;

        public Gender Gender => gender;

        public HorseDisease Disease => disease;

        public HorseSettings Horse => horse;

        public bool RandomHorseName => randomHorseName;

        public string HorseName => horseName;

        public bool UseDefaultReward => useDefaultReward;

        public int RewardCredits => rewardCredits;

        public bool CanBeSkipped => canBeSkipped;

        public bool Unique => unique;

        public MinMaxInt Duration => duration;

        public HorseType HorseType => horseType;

        public MinMaxInt HorseAttributeMinMax => CareMinMax;

        public MinMaxInt HealthMinMax => healthMinMax;

        public MinMaxInt TrustMinMax => trustMinMax;

        public MinMaxInt AgilityMinMax => agilityMinMax;

        public MinMaxInt StrengthMinMax => strengthMinMax;

        public MinMaxInt CareMinMax => careMinMax;

        public MinMaxInt EnergyMinMax => energyMinMax;

        public bool ExclusivelyTutorialMission => exclusivelyTutorialMission;


        public string GetDebriefingLocaId( int success ) {
            return !useDefaultReward ? debriefing[success] : GameSettings.GetDebriefingBySucess( success );
        }

        /// <summary>
        /// Random setups filter the owner database by type flags and, in some cases, by gender
        /// flags, then pick uniformly; an empty result logs an error and throws
        /// ArgumentOutOfRangeException. Fixed setups return the assigned owner, or throw when none
        /// is set.
        /// </summary>
        private OwnerSettings GetOwnerBySetup( OwnerSetup setup ) {
            if (setup.random) {
                RuntimeDatabaseManager.TryGetDatabase( out AbstractGenericObjectDatabase< OwnerSettings > ownerSettingsDatabase );
                
                // The gender check is skipped only when the setup's type mask equals Family
                // exactly. The default all-bits mask still filters by gender, so type Kid with
                // gender Female keeps only kid owners whose gender overlaps Female.
                var owners = ownerSettingsDatabase.FindAll( o => (setup.type & o.OwnerType) != 0 && (setup.type == OwnerType.Family || (setup.gender & o.Gender) != 0));

                if (owners.Count > 0) {
                    return owners[UnityEngine.Random.Range( 0, owners.Count )];
                }
                else {
                    Debug.LogError( $"There is no owner for the provided owner type {setup.type} gender {setup.gender} " );
                    throw new ArgumentOutOfRangeException();
                }
            }
            else {
                if (setup.owner) {
                    return setup.owner;
                }
                else {
                    throw new NullReferenceException( "The owner is undefined" );
                }
            }
        }




        public OwnerSettings GetOwner() {
            return GetOwnerBySetup( ownerSetup );
        }

        /// <summary>
        /// Without useNewOwner, the target owner is the original owner passed in.
        /// </summary>
        public OwnerSettings GetNewOwner( OwnerSettings owner ) {
            if (useNewOwner) {
                return GetOwnerBySetup( newOwnerSetup );
            }

            return owner;
        }

        public string GetOwnerName( OwnerSettings ownerSettings ) {
            if (ownerSetup.randomName) {
                return OwnerSettings.GetRandomOwnerNameLocaId( ownerSettings );
            }

            return ownerSettings.OwnerName;
        }

        /// <summary>
        /// Falls back to the original owner's name when there is no separate target owner, so both
        /// records then share one name.
        /// </summary>
        public string GetNewOwnerName( OwnerSettings newOwnerSettings, string ownerName ) {
            if (useNewOwner) {
                if (newOwnerSetup.randomName) {
                    return OwnerSettings.GetRandomOwnerNameLocaId( newOwnerSettings );
                }

                return newOwnerSettings.OwnerName;
            }

            return ownerName;
        }


        /// <summary>
        /// A random pick considers only horses the player has unlocked whose type flags overlap
        /// type. If none match, it logs an error and returns the fixed horse field, which may be
        /// null.
        /// </summary>
        public HorseSettings GetRandomHorse( IPlayer player, HorseType type ) {
            if (randomHorse) {
                RuntimeDatabaseManager.TryGetDatabase( out AbstractGenericObjectDatabase< HorseSettings > horseDatabase );
                var horses = horseDatabase.FindAll( horse => player.Record.IsHorseUnlocked( horse ) && (horse.HorseType & type) != 0 );

                if (horses.Count > 0) {
                    return horses.RandomElement();
                }
                else Debug.LogError( "There is no unlocked horse of type " + type );
            }

            return horse;
        }




        /// <summary>
        /// Serializable block describing one owner: either a fixed owner or a random one filtered
        /// by type and gender masks, whose -1 defaults allow every value, plus whether the name is
        /// drawn at random.
        /// </summary>
        [Serializable]
        public class OwnerSetup {
            [SerializeField]
            public bool random = false;

            [SerializeField]
            [HideIf( "random", true )]
            public OwnerSettings owner = null;

            [SerializeField]
            [EnumFlagMask( order = 1 )]
            public OwnerType type = (OwnerType)(-1);

            [SerializeField]
            [EnumFlagMask]
            public Gender gender = (Gender)(-1);

            [SerializeField]
            public bool randomName = true;
        }
    }
}
