/*
 * Declares a Stats service whose loadPlayerStats takes a GoogleApiClient and a bool and returns a
 * PendingResult of Stats_LoadPlayerStatsResultObject. It also declares a Result subtype that
 * yields PlayerStats.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
        using Com.Google.Android.Gms.Common.Api;

        public interface Stats
        {
                PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(
                        GoogleApiClient arg_GoogleApiClient_1,
                        bool arg_bool_2);
        }

        public interface Stats_LoadPlayerStatsResult : Result
        {
                PlayerStats getPlayerStats();
        }
}
