/// <summary>
/// Quick match lengths; GameModel holds one of them beside a separate int of the same name.
/// </summary>
public enum QuickMatchType
{
    SingleMatch,
    BestOf3,
    BestOf5
}
