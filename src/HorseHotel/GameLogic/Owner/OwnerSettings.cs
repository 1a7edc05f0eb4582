/*
 * Asset describing an owner: a portrait, a fixed name key, an owner type and a gender, plus a
 * helper that picks a random name key from the owner's type and gender.
 */
#region

using HorseHotel.GameLogic.Agent;
using elbeRo.Attributes;
using elbeRo.Database;
using elbeRo.Localization;
using UnityEngine;

#endregion



namespace HorseHotel.GameLogic.Owner {
    public sealed class OwnerSettings : IdAsset {
        [SerializeField]
        [Preview( typeof( Sprite ) )]
        private Sprite portraitImage;

        [SerializeField]
        [LocalizedString]
        private string ownerName;

        [SerializeField]
        private OwnerType type = OwnerType.Family;

        [SerializeField]
        private Gender gender = Gender.Male;


        public Sprite Portrait => portraitImage;
        public string OwnerName => ownerName;
        public OwnerType OwnerType => type;
        public Gender Gender => gender;

        /// <summary>
        /// Family names ignore gender. Kid, Elder and the adult group (Adult, Police, Fireman,
        /// Lifeguard) pick a gendered key group. Returns null when the gender is neither Male nor
        /// Female or the type has no case, so callers must handle a missing name.
        /// </summary>
        public static string GetRandomOwnerNameLocaId( OwnerSettings owner ) {
            switch (owner.type) {
            case OwnerType.Family:  return Localizer.GetRandomLocaID( "Owner.Name.Family" );
            case OwnerType.Kid:
                switch (owner.gender) {
                case Gender.Male:   return Localizer.GetRandomLocaID( "Owner.Name.Kid.Male" );
                case Gender.Female: return Localizer.GetRandomLocaID( "Owner.Name.Kid.Female" );
                }
                break;
            case OwnerType.Adult:
            case OwnerType.Police:
            case OwnerType.Fireman:
            case OwnerType.Lifeguard:
                switch (owner.gender) {
                case Gender.Male:   return Localizer.GetRandomLocaID( "Owner.Name.Adult.Male" );
                case Gender.Female: return Localizer.GetRandomLocaID( "Owner.Name.Adult.Female" );
                }
                break;
            case OwnerType.Elder:
                switch (owner.gender) {
                case Gender.Male:   return Localizer.GetRandomLocaID( "Owner.Name.Elder.Male" );
                case Gender.Female: return Localizer.GetRandomLocaID( "Owner.Name.Elder.Female" );
                }
                break;
            }

            return null;
        }
    }
}
