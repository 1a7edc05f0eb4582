namespace HorseHotel.Input
{
	/// <summary>
	/// Whether a drag and drop item can be dragged (Active) or not (Inactive).
	/// </summary>
	public enum DragDropItemStatus
	{
		Active,
		Inactive
	}
}
