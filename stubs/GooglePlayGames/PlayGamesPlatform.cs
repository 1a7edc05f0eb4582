// Stand-in for Google Play Games for Unity (GooglePlayGames, outside code), not the real plugin: no service is contacted.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        /// <summary>Signs out of game services (the GameServices stand-in).</summary>
        public void SignOut() { GameServices.GameServicesStandIn.SignOut(); }
    }
}
