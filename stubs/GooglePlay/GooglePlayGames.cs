// Stand-in for the Google Play Games plugin: declarations that the vendored src/GooglePlayGames files compile against.
namespace GooglePlayGames
{
    public class PlayGamesLocalUser
    {
        public class PlayerStats
        {
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}

namespace GooglePlayGames.Native
{
    // Target of the `Types` alias in IClientImpl.
    public static class Types
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}
