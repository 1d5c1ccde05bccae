/*
 * Supplies fixed branding values for the Daldetia OEM code through IOEMInformation. Its splash
 * screen id is implemented explicitly, so it can be read only through an IOEMInformation
 * reference. Every image and icon path is built from Name at each read.
 */
namespace QuickSetProSC.Resources
{
    /// <summary>
    /// Brand details for the Daldetia code; its device and app names do not come from Name.
    /// </summary>
    public class DaldetiaInformation : IOEMInformation
    {
        /// <summary>
        /// Per-instance starting value. Setting PCUserFriendlyName changes only the object that
        /// received the set.
        /// </summary>
        private string _pcUserFriendlyName = "V300P Desktop Application";
        public string Name { get { return "Daldetia"; } }
        uint IOEMInformation.SplashScreenResourceId { get { return 145; } }
        public string PCAppName
        {
            get { return "V300PDA"; }
        }
        public string PCUserFriendlyName
        {
            get { return _pcUserFriendlyName; }
            set { _pcUserFriendlyName = value; }
        }
        public string GenericId
        {
            get { return OEMCodes.Daldetia; }
        }
        public string LogoFileName
        {
            // For example, "Images/Daldetia_logo.png".
            get { return "Images/" + Name + "_logo.png"; }
        }

        public string TagLine
        {
            get { return ""; }
        }

        public string TagLineFileName
        {
            // Gives "Images/Daldetia_tagline.png" even though TagLine is empty.
            get { return "Images/" + Name + "_tagline.png"; }
        }

        /// <summary>
        /// Shares update type 2002 with TalriVan.
        /// </summary>
        public int UpdateTypeId { get { return 2002; } }
        public string DeviceName
        {
            get { return "V300P"; }
        }
        public string ThemeName
        {
            // The same "Blue" theme as TalriVan, Thorn, QSPUB and Solrizo.
            get { return "Blue"; }
        }
        public string DefaultLanguage
        {
            get { return "en-GB"; }
        }


        /// <summary>
        /// For example, "Images/Daldetia_App_Non_Active_Icon.ico". The active icon path differs
        /// only in the "Active" part.
        /// </summary>
        public string NonActiveIconFileName { get { return "Images/" + Name + "_App_Non_Active_Icon.ico"; } }
        public string ActiveIconFileName { get { return "Images/" + Name + "_App_Active_Icon.ico"; } }
    }
}
