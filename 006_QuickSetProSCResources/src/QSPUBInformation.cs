/*
 * Supplies fixed branding values for the QSPUB OEM code. Name, DeviceName and the default friendly
 * name start with the same text, but each is a separate literal, so changing Name alters only the
 * image and icon paths.
 */
namespace QuickSetProSC.Resources
{
    public class QSPUBInformation : IOEMInformation
    {
        /// <summary>
        /// Per-instance starting value for PCUserFriendlyName.
        /// </summary>
        private string _pcUserFriendlyName = "QSPUB Desktop Application";
        public string Name { get { return "QSPUB"; } }
        /// <summary>
        /// Explicit implementation, so it can be read only through an IOEMInformation reference.
        /// </summary>
        uint IOEMInformation.SplashScreenResourceId { get { return 135; } }
        public string PCAppName
        {
            get { return "QSPUBDA"; }
        }
        public string PCUserFriendlyName
        {
            get { return _pcUserFriendlyName; }
            set { _pcUserFriendlyName = value; }
        }
        public string GenericId
        {
            get { return OEMCodes.QSPUB; }
        }
        public string LogoFileName
        {
            // Gives "Images/QSPUB_logo.png".
            get { return "Images/" + Name + "_logo.png"; }
        }

        public string TagLine
        {
            get { return ""; }
        }

        public string TagLineFileName
        {
            get { return "Images/" + Name + "_tagline.png"; }
        }

        /// <summary>
        /// No other OEM class here uses 2004.
        /// </summary>
        public int UpdateTypeId { get { return 2004; } }
        public string DeviceName
        {
            get { return "QSPUB"; }
        }
        public string ThemeName
        {
            get { return "Blue"; }
        }
        public string DefaultLanguage
        {
            get { return "en-GB"; }
        }


        public string NonActiveIconFileName { get { return "Images/" + Name + "_App_Non_Active_Icon.ico"; } }
        public string ActiveIconFileName { get { return "Images/" + Name + "_App_Active_Icon.ico"; } }
    }
}
