/*
 * Runtime database of minigame settings whose static accessors reach the fixed entries through
 * whatever database the runtime manager holds for MinigameSettings.
 */
using HorseHotel.GameLogic.Items;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Database;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames
{
	/// <summary>
	/// Runtime minigame database that also holds four fixed minigames used elsewhere in the game.
	/// </summary>
	public sealed class MinigameDatabase : AbstractGenericObjectDatabase<MinigameSettings>
	{
		public static MinigameSettings CloseUpMinigame
		{
			get
			{
				// Each accessor repeats this lookup on every read. If it leaves database null or
				// of another type, the as-cast gives null and reading the field throws a
				// NullReferenceException.
				AbstractGenericObjectDatabase<MinigameSettings> database;
				RuntimeDatabaseManager.TryGetDatabase(out database);
				return (database as MinigameDatabase).closeUpMinigame;
			}
		}

		public static MinigameSettings StableMinigame
		{
			get
			{
				AbstractGenericObjectDatabase<MinigameSettings> database;
				RuntimeDatabaseManager.TryGetDatabase(out database);
				return (database as MinigameDatabase).stableMinigame;
			}
		}

		public static MinigameSettings StartMissionsMinigame
		{
			get
			{
				AbstractGenericObjectDatabase<MinigameSettings> database;
				RuntimeDatabaseManager.TryGetDatabase(out database);
				return (database as MinigameDatabase).startMissionsMinigame;
			}
		}

		public static MinigameSettings TutorialMinigame
		{
			get
			{
				AbstractGenericObjectDatabase<MinigameSettings> database;
				RuntimeDatabaseManager.TryGetDatabase(out database);
				return (database as MinigameDatabase).tutorialMinigame;
			}
		}
		#region Fields

		/// <summary>
		/// Each fixed minigame is flagged for the asset verifier, so all four are expected to be
		/// assigned in the database asset.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private MinigameSettings closeUpMinigame;

		[SerializeField]
		[VerifyNotNull]
		private MinigameSettings stableMinigame;

		[SerializeField]
		[VerifyNotNull]
		private MinigameSettings startMissionsMinigame;

		[SerializeField]
		[VerifyNotNull]
		private MinigameSettings tutorialMinigame;


		#endregion
	}
}
