using HorseHotel.GameLogic.Agent;
using elbeRo.Attributes;
using elbeRo.Database;
using elbeRo.Localization;
using UnityEngine;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// Designer asset of a horse: its type, portrait, prefab and whether it starts unlocked.
    /// </summary>
    public sealed class HorseSettings : IdAsset
    {
        [SerializeField]
        private HorseType horseType = HorseType.Quarter;

        /// <summary>
        /// Only the initial state; the player's state is kept in the HorseSettingsRecord.
        /// </summary>
        [SerializeField]
        private bool unlocked;

        [SerializeField]
        private bool unique;

        [SerializeField]
        [Preview(typeof(Sprite))]
        private Sprite portraitImage;

        /// <summary>
        /// Prefab with a HorseAgent, instantiated when a horse of these settings is spawned.
        /// </summary>
        [SerializeField]
        private GameObject prefab;

        public HorseType HorseType
        {
            get { return horseType; }
        }

        public bool Unlocked
        {
            get { return unlocked; }
        }

        public bool Unique
        {
            get { return unique; }
        }

        public Sprite PortraitImage
        {
            get { return portraitImage; }
        }

        public GameObject Prefab
        {
            get { return prefab; }
        }

        /// <summary>
        /// Returns a random localization ID from the horse name pool of the gender, as owner names
        /// do.
        /// </summary>
        public static string GetRandomHorseName(Gender gender)
        {
            return Localizer.GetRandomLocaID(gender == Gender.Female ? "Horse.Name.Female" : "Horse.Name.Male");
        }
    }
}
