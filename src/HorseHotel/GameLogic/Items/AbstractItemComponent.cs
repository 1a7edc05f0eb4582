using UnityEngine;

namespace HorseHotel.GameLogic.Items
{
	/// <summary>
	/// A part of an item definition, kept as a sub-asset of its ItemSettings.
	/// </summary>
	public abstract class AbstractItemComponent : ScriptableObject
	{
	}
}
