/*
 * Builds the list of languages a user can pick. Each entry has a WPF pack URI to a flag image in
 * the QuickSetProSC.Resources assembly and a locale string. A new list with new Language objects
 * is created on every call, so a caller may change or reorder its copy without affecting another
 * caller.
 */
using System.Collections.Generic;

namespace QuickSetProSC.Resources
{
    public class LanguageProvider
    {
        public static List<Language> GetAllLaunages()
        {
            var lanuages = new List<Language>
                                {
                                    new Language
                                        {
                                            // Locale "en-gb" is lowercase while the OEM classes'
                                            // DefaultLanguage is "en-GB", so matching the two
                                            // needs a case-insensitive comparison.
                                            Lang = Languages.English,
                                            LogoSource =
                                                "pack://application:,,,/QuickSetProSC.Resources;component/Images/English.png",
                                            Locale = "en-gb"
                                        },
                                    new Language
                                        {
                                            Lang = Languages.German,
                                            LogoSource =
                                                "pack://application:,,,/QuickSetProSC.Resources;component/Images/German.png",
                                            Locale = "de"
                                        },
                                    new Language
                                        {
                                            Lang = Languages.Dutch,
                                            LogoSource =
                                                "pack://application:,,,/QuickSetProSC.Resources;component/Images/Dutch.png",
                                            Locale = "nl-NL"
                                        }
                                };
            // Entries come back in English, German, Dutch order.
            return lanuages;
        }
    }
}
