namespace QuickSetProSC.Resources
{
    /// <summary>
    /// Brand details for the TALRIVAN code. Image paths are built from Name, so renaming Name moves
    /// every image path.
    /// </summary>
    public class TalriVanInformation : IOEMInformation
    {
        /// <summary>
        /// Held in a field because the interface allows setting it; a set value lasts only for this
        /// instance.
        /// </summary>
        private string _pcUserFriendlyName = "QuickSet Pro Desktop Application";
        public string Name { get { return "TalriVan"; } }
        /// <summary>
        /// Implemented explicitly, so it can only be read through an IOEMInformation reference.
        /// </summary>
        uint IOEMInformation.SplashScreenResourceId { get { return 129; } }
        public string PCAppName
        {
            get { return "QuickSetProDA"; }
        }
        public string PCUserFriendlyName
        {
            get { return _pcUserFriendlyName; }
            set { _pcUserFriendlyName = value; }
        }
        public string GenericId
        {
            get { return OEMCodes.TALRIVAN; }
        }
        public string LogoFileName
        {
            // For example, "Images/TalriVan_logo.png"; file names must match Name's casing where
            // lookups are case-sensitive.
            get { return "Images/" + Name + "_logo.png"; }
        }

        public string TagLine
        {
            get { return "Making Light Work"; }
        }

        public string TagLineFileName
        {
            get { return "Images/" + Name + "_tagline.png"; }
        }

        /// <summary>
        /// TalriVan and Daldetia share update type 2002.
        /// </summary>
        public int UpdateTypeId { get { return 2002; } }
        public string DeviceName
        {
            get { return "QuickSet Pro"; }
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
