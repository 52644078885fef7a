namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// What to display
  /// </summary>
  public enum LeaderboardCollection
  {
    /// <summary>
    /// The global leaderboards.
    /// </summary>
    Public = 1,

    /// <summary>
    /// The filtered global leaderboards.
    /// </summary>
    Social = 2
  }
} // namespace GooglePlayGames.BasicApi
