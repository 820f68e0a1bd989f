/// <summary>
/// Stores a tennis match score as public counters: points, games and sets per player, with separate
/// tie-break points and serve counters. While TieBreak is set, the AddPoint methods count into the
/// tie-break fields instead of the regular points. Nothing here decides games or sets or carries
/// counts between levels. ResetPoints and ResetGamesCount each clear only their own level.
/// </summary>
public class TennisScore
{
    /// <summary>
    /// The points player 1.
    /// </summary>
    public int PointsPlayer1;

    /// <summary>
    /// The points player2.
    /// </summary>
    public int PointsPlayer2;

    /// <summary>
    /// The games player1.
    /// </summary>
    public int GamesPlayer1;
    
    /// <summary>
    /// The games player2.
    /// </summary>
    public int GamesPlayer2;

    /// <summary>
    /// The sets player1.
    /// </summary>
    public int SetsPlayer1;

    /// <summary>
    /// The sets player2.
    /// </summary>
    public int SetsPlayer2;

    public int RoundCount;

    public int GamesCount;

    public bool TieBreak;

    public int TieBreakPointsPlayer1;
    public int TieBreakPointsPlayer2;

    public int TieBreakServeCounter;
    public int TieBreakTotalServeCounter;

    public bool TieBreakPlayer1StartedServe;

    public bool TieBreakPlayer1IsServing;

    public TennisScore()
    {
        PointsPlayer1 = 0;
        PointsPlayer2 = 0;
        GamesPlayer1 = 0;
        GamesPlayer2 = 0;
        RoundCount = 0;
        GamesCount = 0;
        TieBreak = false;
        TieBreakPointsPlayer1 = 0;
        TieBreakPointsPlayer2 = 0;
        TieBreakServeCounter = 0;
        TieBreakTotalServeCounter = 0;
        TieBreakPlayer1StartedServe = false;
    }

    public void AddPointPlayer1()
    {
        if (TieBreak)
            TieBreakPointsPlayer1 += 1;
        else
            PointsPlayer1 += 1;
    }

    public void AddPointPlayer2()
    {
        if (TieBreak)
            TieBreakPointsPlayer2 += 1;
        else
            PointsPlayer2 += 1;
    }

    /// <summary>
    /// Leaves games, sets, tie-break points and the TieBreak flag unchanged, so tie-break points
    /// survive a points reset.
    /// </summary>
    public void ResetPoints()
    {
        PointsPlayer1 = 0;
        PointsPlayer2 = 0;
        RoundCount = 0;
        TieBreakServeCounter = 0;
        TieBreakTotalServeCounter = 0;
    }

    public void ResetGamesCount()
    {
        GamesPlayer1 = 0;
        GamesPlayer2 = 0;
        GamesCount = 0;
    }

    /// <summary>
    /// Returns the raw point count as text, for example 2 becomes "2".
    /// </summary>
    public string GetPointsStringPlayer1
    {
        get
        {
            return PointsPlayer1.ToString();
        }
    }

    public string GetPointsStringPlayer2
    {
        get
        {
            return PointsPlayer2.ToString();
        }
    }
}
