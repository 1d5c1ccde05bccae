using System.IO;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.QuickSetProLauncher.Updater;

namespace Honeywell.TalriVan.HP3000SmartClient.DownloadCenter
{
    /// <summary>
    /// Publishes a package to the update service under this OEM's key, so that the next
    /// synchronization of every client of the OEM downloads it.
    /// </summary>
    public class UploadManager
    {
        /// <summary>
        /// Sends the stream as the package's file and closes it. Errors of the service reach the
        /// caller.
        /// </summary>
        public static void Upload(string fileName, string description, int updateTypeId, string userId, string versionNumber, Stream fileStream)
        {
            UpdateProviderClient client = new UpdateProviderClient();
            using (fileStream)
            {
                client.PublishUpdate(description, fileName, fileStream.Length, 0, AppConstants.AppCode, AppConstants.SOFTWARE_ID, updateTypeId, userId, versionNumber, fileStream);
            }
            client.Close();
        }
    }
}
