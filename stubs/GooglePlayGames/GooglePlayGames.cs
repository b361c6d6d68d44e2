// Stand-in for Google Play Games (plain): only the namespaces the game imports.
namespace GooglePlayGames { internal static class PlayGamesPlatform { } }
namespace GooglePlayGames.BasicApi { internal static class CommonTypes { } }
