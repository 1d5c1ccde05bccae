/*
 * Describes the branding values each OEM class exposes, which GetOemInformation returns for a
 * generic code. PCUserFriendlyName is the only member with a setter; all others are read-only.
 */
namespace QuickSetProSC.Resources
{
    public interface IOEMInformation
    {
        string Name { get; }
        int UpdateTypeId { get; }
        uint SplashScreenResourceId { get; }
        string PCAppName { get; }
        string PCUserFriendlyName { set; get; }

        string GenericId { get; }
        string LogoFileName { get; }
        string TagLineFileName { get; }

        string DeviceName { get; }
        string ThemeName { get; }
        string TagLine { get; }
        string DefaultLanguage { get; }
        string ActiveIconFileName { get; }
        string NonActiveIconFileName { get; }
    }
}
