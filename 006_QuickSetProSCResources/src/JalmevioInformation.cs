/*
 * Supplies fixed branding values for the Jalmevio OEM code. Name is in capitals while ThemeName is
 * "Jalmevio", so every image and icon path uses the capitalised form and the theme does not.
 * SplashScreenResourceId is explicit and can be read only through IOEMInformation.
 */
namespace QuickSetProSC.Resources
{
    /// <summary>
    /// Brand details for the Jalmevio code, using its own theme and German as the default language.
    /// </summary>
    public class JalmevioInformation : IOEMInformation
    {
        /// <summary>
        /// Per-instance starting value for PCUserFriendlyName.
        /// </summary>
        private string _pcUserFriendlyName = "D QuickSet Pro Desktop Application";
        public string Name { get { return "JALMEVIO"; } }
        uint IOEMInformation.SplashScreenResourceId { get { return 131; } }
        public string PCAppName
        {
            // A fixed literal, not derived from Name.
            get { return "DQuickSetProDA"; }
        }
        public string PCUserFriendlyName
        {
            get { return _pcUserFriendlyName; }
            set { _pcUserFriendlyName = value; }
        }
        public string GenericId
        {
            get { return OEMCodes.Jalmevio; }
        }
        public string LogoFileName
        {
            // With Name in capitals this gives "Images/JALMEVIO_logo.png".
            get { return "Images/" + Name + "_logo.png"; }
        }
        public string TagLineFileName
        {
            // Gives "Images/JALMEVIO_tagline.png" although TagLine is empty.
            get { return "Images/" + Name + "_tagline.png"; }
        }
        /// <summary>
        /// Jalmevio and Thorn share update type 2003.
        /// </summary>
        public int UpdateTypeId { get { return 2003; } }
        public string DeviceName
        {
            // The same device name as TalriVan and Thorn.
            get { return "QuickSet Pro"; }
        }
        public string ThemeName
        {
            get { return "Jalmevio"; }
        }

        public string TagLine
        {
            get { return ""; }
        }

        public string DefaultLanguage
        {
            // "de" exactly equals the German Locale in LanguageProvider.
            get { return "de"; }
        }


        /// <summary>
        /// Gives "Images/JALMEVIO_App_Non_Active_Icon.ico".
        /// </summary>
        public string NonActiveIconFileName { get { return "Images/" + Name + "_App_Non_Active_Icon.ico"; } }
        public string ActiveIconFileName { get { return "Images/" + Name + "_App_Active_Icon.ico"; } }
    }
}
