using UnityEngine;
using Com.Google.Android.Gms.Common.Api;



namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Entry points to the Stats API.
    /// </summary>
    public interface Stats
    {
        /// <summary>
        /// Asynchronously retrieve player stats for the current logged-in user.
        /// </summary>
        /// <param name="apiClient">The client to use.</param>
        /// <param name="forceReload">Whether to reload the data instead of using cached data.</param>
        /// <return>A PendingResult.</return>
        Com.Google.Android.Gms.Common.Api.PendingResult<Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient apiClient, bool forceReload);

    }

    /// <summary>
    /// Result delivered when player stats are loaded.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        /// <summary>
        /// Retrieve the player's game stats for the currently logged-in user.
        /// </summary>
        Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();

    }

}
