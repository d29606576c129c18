/*
 * Fourteen languages with explicit values 0 through 13, with English as the default zero, plus a
 * parameterless callback type for language-change notification.
 */
namespace Localization {
    public enum LanguageSetting
    {
        English = 0,
        Indonesian = 1,
        Portuguese = 2,
        Japanese = 3,
        Chinese = 4,
        Spanish = 5,
        Russian = 6,
        Korean = 7,
        Italian = 8,
        German = 9,
        French = 10,
        Vietnamese = 11,
        Thai = 12,
        Turkish = 13
    };
    public delegate void OnLanguageChangeDelegate();
}
