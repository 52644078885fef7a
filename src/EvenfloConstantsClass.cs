/// <summary>
/// Holds string identifiers for one leaderboard and five best-score achievement tiers; being const,
/// their values are copied into each calling assembly at compile time.
/// </summary>
public static class EvenfloConstantsClass
{
	public const string leaderboard_rank = "LEADERBOARD_RANK_ID_PLACEHOLDER";

	public const string achievement_best_score_2000 = "ACHIEVEMENT_BEST_SCORE_2000_ID_PLACEHOLDER";

	public const string achievement_best_score_8000 = "ACHIEVEMENT_BEST_SCORE_8000_ID_PLACEHOLDER";

	public const string achievement_best_score_4000 = "ACHIEVEMENT_BEST_SCORE_4000_ID_PLACEHOLDER";

	public const string achievement_best_score_500 = "ACHIEVEMENT_BEST_SCORE_500_ID_PLACEHOLDER";

	public const string achievement_best_score_1000 = "ACHIEVEMENT_BEST_SCORE_1000_ID_PLACEHOLDER";
}
