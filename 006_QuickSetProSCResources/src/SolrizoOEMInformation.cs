/*
 * Supplies fixed branding values for the SOLRIZO OEM code. Only the image and icon paths depend on
 * Name; PCAppName, DeviceName and the friendly name are separate literals.
 */
namespace QuickSetProSC.Resources
{
   /// <summary>
   /// Brand details for the SOLRIZO code, whose Name is "Solrizo".
   /// </summary>
   public class SolrizoOEMInformation : IOEMInformation
   {
       /// <summary>
       /// Per-instance starting value. A set affects only this object, not a later result of
       /// GetOemInformation.
       /// </summary>
       private string _pcUserFriendlyName = "REA DPA Desktop Application";
       public string Name { get { return "Solrizo"; } }
       /// <summary>
       /// Explicit implementation, so reading it needs an IOEMInformation reference.
       /// </summary>
       uint IOEMInformation.SplashScreenResourceId { get { return 139; } }
       public string PCAppName
       {
           get { return "READPADA"; }
       }
       public string PCUserFriendlyName
       {
           get { return _pcUserFriendlyName; }
           set { _pcUserFriendlyName = value; }
       }
       public string GenericId
       {
           get { return OEMCodes.SOLRIZO; }
       }
       public string LogoFileName
       {
           // For example, "Images/Solrizo_logo.png".
           get { return "Images/" + Name + "_logo.png"; }
       }

       public string TagLine
       {
           // Empty, though TagLineFileName still names "Images/Solrizo_tagline.png".
           get { return ""; }
       }

       public string TagLineFileName
       {
           get { return "Images/" + Name + "_tagline.png"; }
       }

       /// <summary>
       /// No other OEM class here uses 2006.
       /// </summary>
       public int UpdateTypeId { get { return 2006; } }
       public string DeviceName
       {
           get { return "REA DPA"; }
       }
       public string ThemeName
       {
           get { return "Blue"; }
       }
       public string DefaultLanguage
       {
           get { return "en-GB"; }
       }


       /// <summary>
       /// Gives "Images/Solrizo_App_Non_Active_Icon.ico".
       /// </summary>
       public string NonActiveIconFileName { get { return "Images/" + Name + "_App_Non_Active_Icon.ico"; } }
       public string ActiveIconFileName { get { return "Images/" + Name + "_App_Active_Icon.ico"; } }
    }
}
