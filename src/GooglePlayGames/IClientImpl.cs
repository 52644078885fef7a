/*
 * Platform hooks for building a token client and platform configuration, and for fetching player
 * stats from a native client pointer.
 */
using GooglePlayGames.Native.PInvoke;
using System;

namespace GooglePlayGames
{
  internal interface IClientImpl
  {
    TokenClient CreateTokenClient(string playerId, bool reset);

    PlatformConfiguration CreatePlatformConfiguration();

    void GetPlayerStats(IntPtr apiClientPtr,
        Action<BasicApi.CommonStatusCodes, BasicApi.PlayerStats> callback);
  }
}
