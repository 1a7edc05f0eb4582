namespace elbeRo.Localization.Localize
{
    public static class LocalizeExtensions
    {
        /// <summary>
        /// The text of the localization id in the current language (Localizer.Get).
        /// </summary>
        public static string Get(this string locaId)
        {
            return Localizer.Get(locaId, null);
        }
    }
}
