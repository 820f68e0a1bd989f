/// <summary>
/// Rally phases of a match; GameModel starts in RoundOver.
/// </summary>
public enum TennisGameState
{
    OpponentServe,
    BallFlyToPlayer,
    BallFlyToOpponent,
    RoundOver
}
