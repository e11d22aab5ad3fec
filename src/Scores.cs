/// <summary>
/// A score to post (IPostScores).
/// </summary>
public class Score { }

/// <summary>
/// The scores fetched (IPostScores).
/// </summary>
public class Scores { }
