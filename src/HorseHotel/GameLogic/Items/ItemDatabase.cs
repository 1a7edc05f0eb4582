/*
 * Runtime object database of item settings, with every lookup inherited from the generic base.
 */
using elbeRo.Database;
using UnityEngine;

namespace HorseHotel.GameLogic.Items
{
	public sealed class ItemDatabase : AbstractGenericObjectDatabase<ItemSettings>
	{}
}
