namespace HorseHotel.GameLogic.Items
{
	/// <summary>
	/// A Reference item forwards its data to another item.
	/// </summary>
	public enum ItemType
	{
		Default,
		Reference
	}
}
