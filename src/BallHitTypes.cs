/// <summary>
/// Shot kinds; Scenes registers one trajectory prefab for each kind, with arc heights 2, 4 and 1.2
/// for Slice, Lob and Volley.
/// </summary>
public enum BallHitTypes
{
    Slice,
    Lob,
    Volley
}
