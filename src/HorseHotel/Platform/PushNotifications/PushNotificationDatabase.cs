/*
 * Typed asset database holding the push notification settings assets; it adds no members of its
 * own.
 */
using UnityEngine;
using elbeRo.Database;
using elbeRo.UI.Database;

namespace HorseHotel.Platform.PushNotifications
{
public sealed class PushNotificationDatabase : AbstractGenericObjectDatabase<PushNotificationSettings>
{
	
}

}
