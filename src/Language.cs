/// <summary>
/// 言語キー (language keys): the same values as SaveDataInterface's language list, usable as
/// case labels.
/// </summary>
public static class Language
{
    public static class LanguageKey
    {
        public const string jp = "jp";
        public const string eg = "eg";
    }
}
