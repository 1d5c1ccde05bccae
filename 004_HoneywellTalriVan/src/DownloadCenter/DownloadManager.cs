using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.QuickSetProLauncher.Updater;

namespace Honeywell.TalriVan.HP3000SmartClient.DownloadCenter
{
    /// <summary>
    /// Keeps the local repository of update packages in AppConstants.AppDataDownloadCenterLocation:
    /// one folder per update type and the index LocalUpdates.xml. The update service is reached
    /// through the client endpoint in the program's configuration file; the local lookups need no
    /// endpoint.
    /// </summary>
    public class DownloadManager
    {
        private static readonly object _syncLock = new object();
        private static readonly object _indexLock = new object();

        private static string LocalUpdatesPath
        {
            get { return AppConstants.AppDataDownloadCenterLocation + "\\" + AppConstants.LOCAL_UPDATE_DB_NAME; }
        }

        /// <summary>
        /// Asks the update service for this OEM's packages and downloads each one the repository
        /// lacks into the folder of its type, recording it in LocalUpdates.xml. Errors are logged,
        /// never thrown: what was downloaded before an error stays recorded.
        /// </summary>
        public static void SynchronizeWithServer()
        {
            lock (_syncLock)
            {
                UpdateProviderClient client = null;
                try
                {
                    client = new UpdateProviderClient();
                    Update[] updates = client.GetUpdateForLocalStore(AppConstants.AppCode);
                    List<LocalUpdate> localUpdates = _ReadLocalUpdates();
                    Directory.CreateDirectory(AppConstants.AppDataDownloadCenterLocation);
                    foreach (Update update in updates)
                    {
                        string location = _GetUpdateLocation(update.UpdateTypeId);
                        if (location == null || localUpdates.Any(l => l.Id == update.Id))
                            continue;

                        int id = update.Id;
                        string key = AppConstants.AppCode;
                        int softwareId = update.SoftwareId;
                        int updateTypeId = update.UpdateTypeId;
                        string fileName, userId, versionNumber;
                        double fileSize;
                        Stream fileStream;
                        client.GetUpdate(ref id, ref key, ref softwareId, ref updateTypeId, out fileName, out fileSize, out userId, out versionNumber, out fileStream);

                        string folder = AppConstants.AppDataDownloadCenterLocation + "\\" + location;
                        Directory.CreateDirectory(folder);
                        using (fileStream)
                        using (FileStream file = File.Create(folder + "\\" + fileName))
                        {
                            fileStream.CopyTo(file);
                        }
                        localUpdates.Add(new LocalUpdate { Id = update.Id, UpdateTypeId = update.UpdateTypeId, VersionNumber = versionNumber, FilePath = fileName });
                        _WriteLocalUpdates(localUpdates);
                        LogUtility.Logger.Log("DownloadCenter: downloaded " + location + "\\" + fileName + " version " + versionNumber, LogFile.LogLevel.INFO);
                    }
                    // Written even when nothing was new: the index marks a repository that has
                    // been synchronized at least once.
                    _WriteLocalUpdates(localUpdates);
                    client.Close();
                }
                catch (Exception ex)
                {
                    if (client != null)
                        client.Abort();
                    LogUtility.Logger.Log("DownloadCenter: synchronization with the update server failed", LogFile.LogLevel.Error);
                    LogUtility.Logger.LogException(ex);
                }
            }
        }

        /// <summary>
        /// The local package of this type with the highest version number, or null.
        /// </summary>
        public static LocalUpdate GetLatestUpdate(int updateTypeId)
        {
            return _ReadLocalUpdates().Where(u => u.UpdateTypeId == updateTypeId)
                                      .OrderByDescending(u => _ToVersion(u.VersionNumber))
                                      .FirstOrDefault();
        }

        /// <summary>
        /// The version of GetLatestUpdate, or "" when there is no local package of this type.
        /// </summary>
        public static string GetLatestLocalVersion(int updateTypeId)
        {
            LocalUpdate update = GetLatestUpdate(updateTypeId);
            return update == null ? "" : update.VersionNumber;
        }

        /// <summary>
        /// The newest version of this type that the update service has for this OEM.
        /// </summary>
        public static string GetLatestVersionNumber(int updateTypeId)
        {
            UpdateProviderClient client = new UpdateProviderClient();
            UpdateInfo info = client.GetLatestVersionInfo(new UpdateRequestInfo { Key = AppConstants.AppCode, SoftwareId = AppConstants.SOFTWARE_ID, UpdateTypeId = updateTypeId });
            client.Close();
            return info.VersionNumber;
        }

        /// <summary>
        /// True once a synchronization has written the index.
        /// </summary>
        public static bool HasLocalRepositoryInitialized()
        {
            return File.Exists(LocalUpdatesPath);
        }

        /// <summary>
        /// True when the update service answers IsLive for this OEM.
        /// </summary>
        public static bool CheckForInternetConnection()
        {
            UpdateProviderClient client = null;
            try
            {
                client = new UpdateProviderClient();
                bool isLive = client.IsLive(AppConstants.AppCode);
                client.Close();
                return isLive;
            }
            catch (Exception ex)
            {
                if (client != null)
                    client.Abort();
                LogUtility.Logger.Log("DownloadCenter: update server not reachable: " + ex.Message, LogFile.LogLevel.INFO);
                return false;
            }
        }

        private static string _GetUpdateLocation(int updateTypeId)
        {
            if (updateTypeId == AppConstants.HANDHELD_UPDATE_TYPE_ID)
                return AppConstants.HANDHELD_UPDATE_LOCATION;
            if (updateTypeId == AppConstants.YC_UPDATE_TYPE_ID)
                return AppConstants.YC_UPDATE_LOCATION;
            if (updateTypeId == AppConstants.HP2000_UPDATE_TYPE_ID)
                return AppConstants.HP2000_UPDATE_LOCATION;
            if (updateTypeId == AppConstants.PC_APP_UPDATE_TYPE_ID)
                return AppConstants.PC_APP_UPSATE_LOCATION;
            // Other types (such as the published database, 3) have no local folder.
            return null;
        }

        /// <summary>
        /// "2.10.0" is newer than "2.9.3"; a version that does not parse counts as the oldest.
        /// </summary>
        private static Version _ToVersion(string versionNumber)
        {
            Version version;
            return Version.TryParse(versionNumber, out version) ? version : new Version();
        }

        private static List<LocalUpdate> _ReadLocalUpdates()
        {
            lock (_indexLock)
            {
                if (!File.Exists(LocalUpdatesPath))
                    return new List<LocalUpdate>();
                return XDocument.Load(LocalUpdatesPath).Root.Elements("LocalUpdate")
                    .Select(e => new LocalUpdate
                    {
                        Id = (int)e.Attribute("Id"),
                        UpdateTypeId = (int)e.Attribute("UpdateTypeId"),
                        VersionNumber = (string)e.Attribute("VersionNumber"),
                        FilePath = (string)e.Attribute("FilePath")
                    }).ToList();
            }
        }

        private static void _WriteLocalUpdates(List<LocalUpdate> localUpdates)
        {
            lock (_indexLock)
            {
                new XDocument(new XElement("LocalUpdates", localUpdates.Select(u => new XElement("LocalUpdate",
                    new XAttribute("Id", u.Id),
                    new XAttribute("UpdateTypeId", u.UpdateTypeId),
                    new XAttribute("VersionNumber", u.VersionNumber ?? ""),
                    new XAttribute("FilePath", u.FilePath))))).Save(LocalUpdatesPath);
            }
        }
    }
}
