namespace HorseHotel.UI
{
	public static class CreditsExtension
	{
		/// <summary>
		/// The text shown for an amount of credits: the plain number, so it parses back as an int.
		/// </summary>
		public static string ToCredits(this int credits)
		{
			return credits.ToString();
		}
	}
}
