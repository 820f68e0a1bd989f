/// <summary>
/// Registers the KG and LVL keys with their English and Russian texts; until Init runs,
/// Language.Get returns each key unchanged.
/// </summary>
public static class LocalizationRegistry
{
    public static void Init()
    {
        Language.Register(LanguageTypes.EN, "KG", "KG");
        Language.Register(LanguageTypes.RU, "KG", "КГ");

        Language.Register(LanguageTypes.EN, "LVL", "LVL");
        Language.Register(LanguageTypes.RU, "LVL", "УР");
    }
}
