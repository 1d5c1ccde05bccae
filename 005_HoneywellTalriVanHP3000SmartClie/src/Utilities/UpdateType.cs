namespace Honeywell.TalriVan.HP3000SmartClient.Utilities
{
    /// <summary>
    /// Update type ids of the update service. QuickSetMinor is the default OEM's PC application
    /// package, an installer too large to mail.
    /// </summary>
    public enum UpdateType
    {
        QuickSetMinor = 2002
    }
}
