/// <summary>
/// The languages Language keeps a text table for; Scenes names its font assets after these codes.
/// </summary>
public enum LanguageTypes
{
    EN,
    RU
}
