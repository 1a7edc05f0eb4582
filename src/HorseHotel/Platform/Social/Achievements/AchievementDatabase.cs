/*
 * Typed database of achievement assets, with static helpers that look the database up through the
 * runtime database manager on each call. When no database is registered, both helpers do nothing:
 * iteration makes no calls, and the array getter returns an empty array.
 */
using UnityEngine;
using elbeRo.Database;
using elbeRo.UI.Database;
using elbeRo.Platform.Social.Achievements;

namespace HorseHotel.Platform.Social.Achievements
{
public sealed class AchievementDatabase : AbstractGenericObjectDatabase<AchievementSettings>
{
    public delegate void AchievementDelegate(AchievementSettings achievement);

    public static void ForEachAchievement(AchievementDelegate callback)
    {
        AbstractGenericObjectDatabase<AchievementSettings> database;
        if(RuntimeDatabaseManager.TryGetDatabase(out database))
        {
            for(int n=0,count=database.GetAssetCount(); n< count; n++)
            {
                AchievementSettings achievement = database.GetAssetAt(n);
                // Null asset slots are skipped here, and a null callback turns the loop into a
                // no-op.
                if(achievement && callback != null)
                {
                    callback(achievement);
                }
            }
        }
    }

    public static IAchievement[] GetAchievements()
    {
        AbstractGenericObjectDatabase<AchievementSettings> database;
        if (RuntimeDatabaseManager.TryGetDatabase(out database))
        {
            IAchievement[] achievementsArray = new IAchievement[database.GetAssetCount()];
            for (int n = 0; n < achievementsArray.Length; n++)
            {
                // Unlike the iteration helper, this copies null slots into the array as they are.
                achievementsArray[n] = database.GetAssetAt(n);
            }

            return achievementsArray;
        }

        return new IAchievement[0];
    }
}

}
