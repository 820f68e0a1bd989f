/// <summary>
/// Kinds of road item; GameModel counts how many of each were destroyed.
/// </summary>
public enum RoadItemTypes
{
    Car,
    Dumpster,
    Barricade,
    PostBox,
    Obelisk
}
