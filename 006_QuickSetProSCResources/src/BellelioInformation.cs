/*
 * Supplies fixed branding values for the Bellelio OEM code through IOEMInformation. Image and icon
 * paths are rebuilt from Name on every read. PCUserFriendlyName is the only value a caller can
 * change, and it is held per instance.
 */
namespace QuickSetProSC.Resources
{
    /// <summary>
    /// Brand details for the Bellelio code, using the Amber theme.
    /// </summary>
    public class BellelioInformation : IOEMInformation
    {
        /// <summary>
        /// Starting value for PCUserFriendlyName. A set changes only this instance, so a later
        /// GetOemInformation call starts again from this text.
        /// </summary>
        private string _pcUserFriendlyName = "COMAHP Desktop Application";
        public string Name { get { return "Bellelio"; } }
        /// <summary>
        /// Public rather than explicit, so it can also be read through a BellelioInformation
        /// reference.
        /// </summary>
        public uint SplashScreenResourceId { get { return 130; } }
        /// <summary>
        /// A fixed literal, not derived from Name or DeviceName.
        /// </summary>
        public string PCAppName
        {
            get { return "COMAHPDA"; }
        }

        public string PCUserFriendlyName
        {
            get { return _pcUserFriendlyName; }
            set { _pcUserFriendlyName = value; }
        }
        public string TagLineFileName
        {
            get { return "Images/" + Name + "_tagline.png"; }
        }
        public string GenericId
        {
            get { return OEMCodes.Bellelio; }
        }
        public string LogoFileName
        {
            // For example, "Images/Bellelio_logo.png".
            get { return "Images/" + Name + "_logo.png"; }
        }
        public int UpdateTypeId { get { return 2005; } }

        public string DeviceName
        {
            get { return "COMAHP"; }
        }
        public string ThemeName
        {
            get { return "Amber"; }
        }
        public string TagLine
        {
            // Empty here, unlike TalriVan, which returns tag line text.
            get { return ""; }
        }

        public string DefaultLanguage
        {
            get { return "en-GB"; }
        }


        /// <summary>
        /// Built from Name, giving "Images/Bellelio_App_Non_Active_Icon.ico".
        /// </summary>
        public string NonActiveIconFileName { get { return "Images/" + Name + "_App_Non_Active_Icon.ico"; } }

        public string ActiveIconFileName { get { return "Images/" + Name + "_App_Active_Icon.ico"; } }

    }
}
