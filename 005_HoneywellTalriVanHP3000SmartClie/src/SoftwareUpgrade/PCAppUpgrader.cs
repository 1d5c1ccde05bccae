using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.DownloadCenter;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;

namespace Honeywell.TalriVan.HP3000SmartClient.SoftwareUpgrade
{
    /// <summary>
    /// Finds a downloaded Smart Client package and hands the upgrade over to PCUpdator.
    /// </summary>
    public class PCAppUpgrader
    {
        private MainViewModelBase _mainViewModel;

        public PCAppUpgrader(MainViewModelBase mainViewModel)
        {
            _mainViewModel = mainViewModel;
        }

        /// <summary>
        /// The latest downloaded PC application package when its version differs from
        /// currentVersion, or only when it is higher if onlyIfNewer is set; otherwise null.
        /// </summary>
        public LocalUpdate GetLocalUpdate(string currentVersion, bool onlyIfNewer)
        {
            LocalUpdate update = DownloadManager.GetLatestUpdate(AppConstants.PC_APP_UPDATE_TYPE_ID);
            if (update == null || update.VersionNumber == currentVersion)
                return null;
            if (onlyIfNewer && new Version(update.VersionNumber) <= new Version(currentVersion))
                return null;
            return update;
        }

        /// <summary>
        /// Copies the installed files, PCUpdator among them, to the updater folder, starts
        /// PCUpdator from there and closes the Smart Client. PCUpdator runs the installer, deletes
        /// its folder and starts the Smart Client again.
        /// </summary>
        public void Update()
        {
            string installPath = AppConstants.InstallPath;
            foreach (string file in Directory.GetFiles(installPath, "*", SearchOption.AllDirectories))
            {
                string target = AppConstants.UpdatordirectoryPath + file.Substring(installPath.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
            LogUtility.Logger.Log("Starting PCUpdator for the Smart Client upgrade");
            Process.Start(AppConstants.UpdatordirectoryPath + "\\PCUpdator.exe");
            Application.Current.Dispatcher.Invoke(new Action(() => Application.Current.Shutdown()));
        }
    }
}
