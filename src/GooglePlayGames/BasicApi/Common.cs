namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard collection to show or to load scores from.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The public leaderboards (default).
        /// </summary>
        Public = 1,

        /// <summary>
        /// The social leaderboards: scores of the player's friends
        /// </summary>
        Social = 2,
    }

    /// <summary>
    /// Time span to show or to load leaderboard scores from.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Scores collected in the last twenty-four hours.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Scores collected in the last seven days.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// All time scores.
        /// </summary>
        AllTime = 3,
    }

    /// <summary>
    /// How to center a leaderboard.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Centered on the top scores in the leaderboard.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Centered on the player score in the leaderboard.
        /// </summary>
        PlayerCentered = 2,
    }

    /// <summary>
    /// Specifies the source of data.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read data from the local device's cache. The data will be read
        /// if it is present, otherwise network access will be attempted as a
        /// fallback.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Read data over the network. If the data is not available, the
        /// request will fail.
        /// </summary>
        ReadNetworkOnly = 1,
    }

    /// <summary>
    /// Delagate invoked when invitation is received.
    /// </summary>
    ///
    /// <remarks> You must use a fully-qualified type for Invitation because the
    /// Play Games plugin for Unity uses the namespace GooglePlayGames.BasicApi
    /// for both, Invitation (our invitation type) and Invitation (which represents
    /// the platform API type translated for Unity scripts).</remarks>
    public delegate void InvitationReceivedDelegate(
        GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
        bool shouldAutoAccept);
}
