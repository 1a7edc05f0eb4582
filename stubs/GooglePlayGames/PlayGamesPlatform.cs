// Stand-in for Google Play Games for Unity (GooglePlayGames, outside code), not the real plugin: no service is contacted.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public void SignOut() { }
    }
}
