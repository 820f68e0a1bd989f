/// <summary>
/// Two kinds of gold pickup, small and large.
/// </summary>
public enum GoldPickupType
{
    SmallPhones,
    LargePhones
}
