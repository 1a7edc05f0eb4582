/*
 * Creates mission records and launches mission minigames. GenerateMission picks a horse type,
 * rolls every horse attribute within the mission's ranges, and chooses horse settings, gender,
 * disease and name. It then hands the horse to GenerateMissionWithHorse, which adds owners and a
 * random duration and links horse and mission both ways. The static StartMissionsOnDayCycle flag
 * is set by Initialize and read by OnDayCycled, so Initialize must run before day cycles can start
 * missions.
 */
#region

using System;
using HorseHotel.GameLogic.Agent;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Owner;
using HorseHotel.GameLogic.Player;
using elbeRo.Database;
using elbeRo.General;
using elbeRo.Singleton;

#endregion



namespace HorseHotel.GameLogic.Missions {
    /// <summary>
    /// Builds mission records from mission settings, starts the tutorial for a new player and the
    /// mission minigame on each day cycle.
    /// </summary>
    public sealed class MissionManager : AbstractSingleton< MissionManager > {
        /// <summary>
        /// Has a public setter, so callers can switch off the mission start that OnDayCycled
        /// triggers.
        /// </summary>
        public static bool StartMissionsOnDayCycle {
            get;
            set;
        }

        /// <summary>
        /// Starts the tutorial for a player whose tutorials do not hold it yet.
        /// </summary>
        public static void Initialize( IPlayer player ) {
            StartMissionsOnDayCycle = true;

            PlayerRecord playerRecord = player.Record;
            MinigameSettings tutorial = MinigameDatabase.TutorialMinigame;

            // A null result from FindFirst means the tutorial id is absent from the player's
            // tutorial list, so the tutorial minigame starts with no target.
            if (playerRecord.Tutorials.FindFirst( id => id == tutorial.Id ) == null) {
                MinigameRuntimeManager.StartMinigame( tutorial, null );
            }
        }

        public static void Clear() { }

        public static void Shutdown() {}


        public MissionRecord GenerateMission( IPlayer player, MissionSettings missionSettings ) {
            // Quarter is only a placeholder; both branches below overwrite it.
            HorseType horseType = HorseType.Quarter;

            // A queued preferred type takes priority and is consumed by Pop, so each preferred
            // entry drives one generated mission. Otherwise a type is drawn from the overlap of
            // the unlocked types and the mission's allowed types.
            if (player.Record.PreferredHorseTypes.Count > 0) {
                horseType = player.Record.PreferredHorseTypes.Pop();
            }
            else {
                horseType = (player.Record.UnlockedHorseTypes & missionSettings.HorseType).GetRandomEnumValue< HorseType >();
            }

            HorseAttributes horseAttributes = new HorseAttributes();

            // Every value of HorseAttributeType receives an attribute, each rolled by
            // GetAttributeStartValue; any value without a case there starts at 0.
            Array attributeTypes = Enum.GetValues( typeof( HorseAttributeType ) );

            for (int i = 0; i < attributeTypes.Length; i++) {
                HorseAttributeType horseAttributeType = (HorseAttributeType) attributeTypes.GetValue( i );

                int attributeValue = GetAttributeStartValue( missionSettings, horseAttributeType );

                HorseAttribute horseAttribute = new HorseAttribute( attributeValue, horseAttributeType );

                horseAttributes.AddAttribute( horseAttribute );
            }

            HorseRecord horseRecord = null;

            HorseSettings horseSettings = missionSettings.GetRandomHorse( player, horseType );

            // When no horse settings come back, horseRecord stays null and the mission is still
            // built, without a horse.
            if (horseSettings) {
                Gender gender = missionSettings.Gender.GetRandomEnumValue< Gender >();
                HorseDisease horseDisease = missionSettings.Disease.GetRandomEnumValue< HorseDisease >();
                // The fixed name from the settings is used only when RandomHorseName is false;
                // otherwise a random name is chosen to fit the rolled gender.
                string horseName = missionSettings.RandomHorseName ? HorseSettings.GetRandomHorseName( gender ) : missionSettings.HorseName;

                horseRecord = new HorseRecord( horseSettings, horseName, gender, horseDisease, horseAttributes );
            }

            return GenerateMissionWithHorse( player, missionSettings, horseRecord );
        }

        public MissionRecord GenerateMissionWithHorse( IPlayer player, MissionSettings missionSettings, HorseRecord horseRecord ) {
            // The original owner is resolved first because the new owner and its name fall back to
            // the original owner and name when the mission has no separate target owner.
            OwnerSettings ownerSettings = missionSettings.GetOwner();
            OwnerRecord ownerRecord = new OwnerRecord( ownerSettings, missionSettings.GetOwnerName( ownerSettings ) );
            OwnerSettings newOwnerSetting = missionSettings.GetNewOwner( ownerSettings );
            OwnerRecord newOwnerRecord = new OwnerRecord( newOwnerSetting, missionSettings.GetNewOwnerName( newOwnerSetting, ownerRecord.Name ) );
            int missionDuration = missionSettings.Duration.RandomRange( true );
            MissionRecord missionRecord = new MissionRecord( missionSettings, horseRecord, ownerRecord, newOwnerRecord, missionDuration );

            // The back-reference is set only when a horse exists, so the horse record and the
            // mission point at each other.
            if (horseRecord) {
                horseRecord.Mission = missionRecord;
            }

            return missionRecord;
        }

        /// <summary>
        /// Maps each attribute type to its own range in the settings and draws a value from it;
        /// unlisted types yield 0.
        /// </summary>
        private int GetAttributeStartValue( MissionSettings missionSettings, HorseAttributeType horseAttributeType ) {
            switch (horseAttributeType) {
            case HorseAttributeType.Agility: return missionSettings.AgilityMinMax.RandomRange( true );
            case HorseAttributeType.Care:    return missionSettings.CareMinMax.RandomRange( true );
            case HorseAttributeType.Energy:  return missionSettings.EnergyMinMax.RandomRange( true );
            case HorseAttributeType.Health:  return missionSettings.HealthMinMax.RandomRange( true );
            case HorseAttributeType.Strength:return missionSettings.StrengthMinMax.RandomRange( true );
            case HorseAttributeType.Trust:   return missionSettings.TrustMinMax.RandomRange( true );
            default:                         return 0;
            }
        }


        /// <summary>
        /// Starts the start-missions minigame with no target whenever the flag is set, so it
        /// repeats on every cycle while the flag stays true.
        /// </summary>
        public static void OnDayCycled( IPlayer player ) {
            if (StartMissionsOnDayCycle) {
                MinigameRuntimeManager.StartMinigame( MinigameDatabase.StartMissionsMinigame, null );
            }
        }
    }
}
