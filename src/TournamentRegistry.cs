using System;

/// <summary>
/// The running tournament: its stage, the four opponents' name indices and the court colours
/// kept for all its matches.
/// </summary>
public static class TournamentRegistry
{
    public static int CurrentStage;
    public static bool TournamentInProgress;

    public static bool TournamentFieldColorsSet;
    public static int CourtInnerColorIndex;
    public static int CourtOuterColorIndex;

    private static readonly int[] _opponentNameIndices = new int[4];

    /// <summary>
    /// Starts a tournament; one in progress is kept (continuing it loads the intro through here too).
    /// </summary>
    public static void InitTournament()
    {
        if (TournamentInProgress)
        {
            return;
        }

        CurrentStage = 0;
        TournamentInProgress = true;
        TournamentFieldColorsSet = false;

        for (int i = 0; i < _opponentNameIndices.Length; i++)
        {
            int index;
            do
            {
                index = UnityEngine.Random.Range(0, OpponentNames.Count);
            }
            while (Array.IndexOf(_opponentNameIndices, index, 0, i) >= 0);

            _opponentNameIndices[i] = index;
        }
    }

    public static void EndTournament()
    {
        TournamentInProgress = false;
    }

    public static int GetOpponentNameIndex(int slot)
    {
        return _opponentNameIndices[slot];
    }
}
