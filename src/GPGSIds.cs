/// <summary>
/// Static holder for one string constant, leaderboard_beststage, a leaderboard id.
/// </summary>
public static class GPGSIds {
    public const string leaderboard_beststage = "LEADERBOARD_ID_PLACEHOLDER";
}
