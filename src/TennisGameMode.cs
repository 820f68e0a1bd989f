/// <summary>
/// Match kinds: Scenes.Match builds a training machine for Training and an AI opponent for the
/// other two, and GameModel starts at QuickMatch.
/// </summary>
public enum TennisGameMode
{
    QuickMatch,
    Tournament,
    Training
}
