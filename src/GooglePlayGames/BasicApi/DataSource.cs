namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Source of data.
  /// </summary>
  public enum DataSource
  {
    /// <summary>
    /// Read from the cache but go over the network if the cache is not
    /// available or is stale.
    /// </summary>
    ReadCacheOrNetwork = 0,

    /// <summary>
    /// Always fetch from the network, only failing if there is no network connection.
    /// </summary>
    ReadNetworkOnly = 1
  }
} // namespace GooglePlayGames.BasicApi
