/*
 * Holds one selectable language: its enum value, its flag image source and its locale string.
 */
namespace QuickSetProSC.Resources
{
    public class Language
    {
        public Languages Lang { get; set; }
        public string LogoSource { get; set; }
        public string Locale { get; set; }
    }
}
