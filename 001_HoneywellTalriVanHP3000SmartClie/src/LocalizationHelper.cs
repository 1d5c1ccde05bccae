using QuickSetProSC.Resources;

namespace Honeywell.TalriVan.HP3000SmartClient.Common
{
    /// <summary>
    /// Looks up the strings of QuickSetProSC.Resources.Localization in the current UI culture.
    /// </summary>
    public static class LocalizationHelper
    {
        /// <summary>
        /// Returns the text for the key in the current UI culture, or the key itself when no
        /// language holds it.
        /// </summary>
        public static string GetLocalizedString(string key)
        {
            return Localization.ResourceManager.GetString(key, Localization.Culture) ?? key;
        }
    }
}
