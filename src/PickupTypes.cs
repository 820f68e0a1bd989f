/*
 * The kinds of pickup, gold or health, declared in the lib.Core namespace, unlike the global enums
 * beside it.
 */
namespace lib.Core
{
    public enum PickupTypes
    {
        Gold,
        Health
    }
}
