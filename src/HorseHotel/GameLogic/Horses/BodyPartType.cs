namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// Body parts of a horse that minigames point at (the lunge input circles).
    /// </summary>
    public enum BodyPartType
    {
        Head,
        Back,
        FrontLegs,
        HindLegs,
        Tail
    }
}
