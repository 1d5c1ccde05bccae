namespace Honeywell.TalriVan.HP3000SmartClient.DownloadCenter
{
    /// <summary>
    /// Update types of the handheld, as the update service numbers them.
    /// </summary>
    public enum Handhelds
    {
        Handheld = 2001
    }
}
