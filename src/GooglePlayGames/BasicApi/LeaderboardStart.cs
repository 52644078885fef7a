namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Where to start displaying the leaderboard.
  /// </summary>

  public enum LeaderboardStart
  {
    /// <summary>
    /// Start with the top scores.
    /// </summary>
    TopScores = 1,

    /// <summary>
    /// Start with the player's rank.
    /// </summary>
    PlayerCentered = 2,
  }
} // namespace GooglePlayGames.BasicApi
