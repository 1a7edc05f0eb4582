/*
 * Serializable state of one running mission: references to its settings and horse, the original
 * and target owners, the duration, the current day and a bonus multiplier. OnDayCycled advances
 * the day counter, and DaysLeft and CanFinish derive completion from that counter and the
 * duration. The briefing and debriefing texts are localized and filled with horse, owner and
 * duration placeholders. GetReward combines a per-day amount with either a fixed or a lazily drawn
 * random credit value, scaled by the bonus.
 */
#region

using System;
using System.Runtime.Serialization;
using HorseHotel.Database;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Owner;
using elbeRo.Database;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Serialization;
using UnityEngine;

#endregion



namespace HorseHotel.GameLogic.Missions {
    [Serializable]
    [DataContract]
    public sealed class MissionRecord : SerializedUnique {
        public delegate void HorseDelegate( HorseRecord horseRecord );


        [SerializeField]
        [DataMember]
        private AssetRef< MissionSettings > missionSettings;

        [SerializeField]
        [DataMember]
        private OwnerRecord owner;

        [SerializeField]
        [DataMember]
        private HorseRecordRef horse;

        [SerializeField]
        [DataMember]
        private OwnerRecord newOwner;

        [SerializeField]
        [DataMember]
        private int duration;

        /// <summary>
        /// Starts at 1, so a mission of duration N reports N − 1 days left at creation; duration 3
        /// shows 2.
        /// </summary>
        [SerializeField]
        [DataMember]
        private int currentDay = 1;

        /// <summary>
        /// GetReward treats a non-positive multiplier as 1.
        /// </summary>
        [SerializeField]
        [DataMember]
        private float bonusMultiplier = 1.0f;


        /// <summary>
        /// Not persisted, so a reloaded record draws a fresh random reward on its next access; 0
        /// means no value has been drawn yet.
        /// </summary>
        [IgnoreDataMember]
        private int randomRewardCredits;

        
        public MissionRecord( MissionSettings missionSettings, HorseRecord horseRecord, OwnerRecord owner, OwnerRecord newOwner = null, int duration = 0 ) {
            this.missionSettings = missionSettings;
            this.owner = owner;
            this.newOwner = newOwner;
            this.horse = horseRecord;
            this.duration = duration;
        }

        [IgnoreDataMember]
        public HorseRecord Horse => horse;

        public int RandomRewardCredits {
            get {
                // Cached after the first draw; if GameSettings returns 0, the draw repeats on each
                // read.
                if (randomRewardCredits == 0) {
                    randomRewardCredits = GameSettings.GetRandomReward();
                }

                return randomRewardCredits;
            }
        }

        [IgnoreDataMember]
        public MissionSettings Settings => missionSettings;

        [IgnoreDataMember]
        public int Duration => duration;

        [IgnoreDataMember]
        public OwnerRecord NewOwner => newOwner;

        [IgnoreDataMember]
        public OwnerRecord Owner => owner;

        [IgnoreDataMember]
        public int DaysLeft {
            // Clamped at zero, so a mission run past its duration shows 0; duration 3 at
            // currentDay 5 gives 0. The setter rewrites duration relative to the current day:
            // currentDay 2 with value 3 makes duration 5, so DaysLeft reads back 3.
            get => Mathf.Max( duration - currentDay, 0 );
            set => duration = currentDay + value;
        }

        [IgnoreDataMember]
        public int CurrentDay {
            get => currentDay;
            set => currentDay = value;
        }

        [IgnoreDataMember]
        public float BonusMultiplier {
            get => bonusMultiplier;
            set => bonusMultiplier = value;
        }


        [OnDeserialized]
        private void OnDeserialized( StreamingContext sc ) {}


        public string GetLocalizedBriefing() {
            string briefingText = Localizer.Get( Settings.Briefing, null );
            briefingText = briefingText.Substitute( "HORSENAME", Horse.GetLocalizedName() );
            briefingText = briefingText.Substitute( "OWNERNAME", Localizer.Get( Owner.Name, null ) );
            // Pluralizes by duration, so a duration of 1 or less picks the singular key.
            briefingText = briefingText.Substitute( "DURATION", $"{duration} {Localizer.Get( duration <= 1 ? "Day" : "Days", null )}" );
            briefingText = briefingText.Substitute( "NEWOWNER", Localizer.Get( NewOwner.Name, null ) );
            return briefingText;
        }

        public string GetLocalizedDebriefing( int success ) {
            // success selects the debriefing text key through MissionSettings.GetDebriefingLocaId.
            string debriefingText = Localizer.Get( Settings.GetDebriefingLocaId( success ), null );
            debriefingText = debriefingText.Substitute( "HORSENAME", Horse.GetLocalizedName() );
            debriefingText = debriefingText.Substitute( "OWNERNAME", Localizer.Get( Owner.Name, null ) );
            debriefingText = debriefingText.Substitute( "DURATION", $"{duration} {Localizer.Get( duration <= 1 ? "Day" : "Days", null )}" );
            // The target-owner placeholder here is NEWOWNERNAME, while the briefing uses NEWOWNER,
            // so each template must use its own token.
            debriefingText = debriefingText.Substitute( "NEWOWNERNAME", Localizer.Get( NewOwner.Name, null ) );
            return debriefingText;
        }


        /// <summary>
        /// Returns a flag set that gains NotFinished while days remain; None means the mission may
        /// finish.
        /// </summary>
        public MissionFinishError CanFinish() {
            MissionFinishError missionFinishError = MissionFinishError.None;

            if (DaysLeft > 0) {
                missionFinishError |= MissionFinishError.NotFinished;
            }

            return missionFinishError;
        }


        public void OnDayCycled() {
            CurrentDay++;
        }

        /// <summary>
        /// With duration 3, RewardPerDay 10, a fixed reward of 100 and a bonus of 1.5, the result
        /// is floor((30 + 100) × 1.5) = 195.
        /// </summary>
        public int GetReward() {
            int timeReward = Duration * GameSettings.RewardPerDay;
            int missionReward = Settings.UseDefaultReward ? RandomRewardCredits : Settings.RewardCredits;
            float missionBonus = BonusMultiplier > 0 ? BonusMultiplier : 1f;
            return Mathf.FloorToInt( (timeReward + missionReward) * missionBonus );
        }
    }
}
