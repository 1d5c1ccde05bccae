namespace Honeywell.TalriVan.HP3000SmartClient.DownloadCenter
{
    /// <summary>
    /// One package of the local repository, as recorded in LocalUpdates.xml.
    /// </summary>
    public class LocalUpdate
    {
        /// <summary>The package's id on the update service.</summary>
        public int Id { get; set; }

        public int UpdateTypeId { get; set; }

        /// <summary>For example "2.5.17".</summary>
        public string VersionNumber { get; set; }

        /// <summary>The file's name inside the folder of its update type.</summary>
        public string FilePath { get; set; }
    }
}
