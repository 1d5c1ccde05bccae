/*
 * Supplies fixed branding values for the Thorn OEM code. As in Bellelio, SplashScreenResourceId is
 * public, so it can be read through a ThornInformation reference as well as through the interface.
 */
namespace QuickSetProSC.Resources
{
    public class ThornInformation : IOEMInformation
    {
        /// <summary>
        /// Per-instance starting value. Setting PCUserFriendlyName changes only this object.
        /// </summary>
        private string _pcUserFriendlyName = "Sensa Link Desktop Application QA";
        public string Name { get { return "Thorn"; } }

        public uint SplashScreenResourceId { get { return 115; } }
        public string PCAppName
        {
            // A fixed literal, unrelated to Name.
            get { return "SensaLinkDAQA"; }
        }
        public string PCUserFriendlyName
        {
            get { return _pcUserFriendlyName; }
            set { _pcUserFriendlyName = value; }
        }
        public string GenericId
        {
            get { return OEMCodes.Thorn; }
        }
        public string LogoFileName
        {
            // Gives "Images/Thorn_logo.png".
            get { return "Images/" + Name + "_logo.png"; }
        }
        public string TagLineFileName
        {
            get { return "Images/" + Name + "_tagline.png"; }
        }
        /// <summary>
        /// Shares update type 2003 with Jalmevio.
        /// </summary>
        public int UpdateTypeId { get { return 2003; } }
        public string DeviceName
        {
            // The same device name as TalriVan and Jalmevio.
            get { return "QuickSet Pro"; }
        }
        public string ThemeName
        {
            get { return "Blue"; }
        }

        public string TagLine
        {
            // Empty here, yet TagLineFileName still returns a path.
            get { return ""; }
        }

        public string DefaultLanguage
        {
            get { return "en-GB"; }
        }

        /// <summary>
        /// Gives "Images/Thorn_App_Non_Active_Icon.ico".
        /// </summary>
        public string NonActiveIconFileName { get { return "Images/" + Name + "_App_Non_Active_Icon.ico"; } }

        public string ActiveIconFileName { get { return "Images/" + Name + "_App_Active_Icon.ico"; } }

    }
}
