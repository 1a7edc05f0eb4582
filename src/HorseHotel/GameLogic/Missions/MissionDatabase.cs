/*
 * Database of mission settings that also holds the first mission asset and can draw a random
 * mission for a player.
 */
#region

using System.Collections.Generic;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Player;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Database;
using UnityEngine;

#endregion



namespace HorseHotel.GameLogic.Missions {
    public sealed class MissionDatabase : AbstractGenericObjectDatabase< MissionSettings > {
        [SerializeField]
        [VerifyNotNull]
        private MissionSettings firstMission;


        /// <summary>
        /// Looks up the registered mission database, keeps missions whose horse-type flags overlap
        /// the player's unlocked types and that are not tutorial-only, then picks one uniformly;
        /// returns null when none qualifies.
        /// </summary>
        public static MissionSettings GetRandomMission( IPlayer player, List< MissionSettings > ignoredMissions = null ) {
            RuntimeDatabaseManager.TryGetDatabase( out AbstractGenericObjectDatabase< MissionSettings > missionDatabase );

            HorseType unlockedHorseTypes = player.Record.UnlockedHorseTypes;

            MissionSettings nextMissionSetting = null;

            // A mission flagged for two horse types passes when the player has unlocked either
            // one, since any shared bit makes the AND non-zero.
            List< MissionSettings > possibilities = ((MissionDatabase) missionDatabase).FindAll( mission => (mission.HorseType & unlockedHorseTypes) != 0 && !mission.ExclusivelyTutorialMission );

            if (possibilities.Count != 0) nextMissionSetting = possibilities[Random.Range( 0, possibilities.Count )];

            return nextMissionSetting;
        }

        public MissionSettings FirstMission => firstMission;
    }
}
