using System.Collections.Generic;
using elbeRo.Database;
using elbeRo.UI.Window;
using HorseHotel.GameLogic.Player;
using UnityEngine;

namespace HorseHotel
{
    /// <summary>
    /// The first scene's start: registers the runtime databases from the shipped data, sets up the
    /// local player the menus need and shows the main menu.
    /// </summary>
    [AddComponentMenu("HorseHotel/GameStart")]
    public class GameStart : MonoBehaviour
    {
        [SerializeField]
        private List<string> databases = new List<string>
        {
            "Databases/ItemDatabase", "Databases/MissionDatabase", "Databases/OwnerDatabase", "Databases/ParcelDatabase",
            "Databases/MinigameDatabase", "Databases/HorseDatabase", "Databases/QuestDatabase", "Databases/AchievementDatabase",
            "Databases/IAPItemDatabase", "Databases/DressageTrickDatabase", "Databases/LungeTrickDatabase", "Databases/PushNotificationDatabase"
        };

        #region Methods

        private void Awake()
        {
            foreach (string path in databases)
            {
                ScriptableObject database = Resources.Load<ScriptableObject>(path);
                if (database)
                {
                    RuntimeDatabaseManager.Register(database);
                }
            }

            LocalPlayer.Create();
        }

        private void Start()
        {
            MenuManager.Instance.ActivateMenu("MainMenu");
        }

        #endregion
    }
}
