/*
 * Runs a software update and then relaunches the updated application, reporting progress to a
 * bound window through change-notified properties. The constructor starts a background worker that
 * ends running copies of the application's executable, gets the latest locally stored update, and
 * runs its installer elevated while a timer advances an estimated progress value. When the worker
 * finishes, the completion handler removes the updater directory, turns any uncaught worker
 * exception into an upgrade error, and shows an error message if needed. It then starts the
 * application from the install path and closes the window. The _error field carries the outcome
 * from the worker to the completion handler and DisplayMessages.
 */
using System;
using System.ComponentModel;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.DownloadCenter;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Timers;

namespace PCUpdator
{
    public class MainViewModel : INotifyPropertyChanged
    {
        private string _upgradeTitle = ""; 
        /// <summary>
        /// Set by the worker and read after it completes. NoError leads to the success message,
        /// while any other value leads to an error message before the launch.
        /// </summary>
        private ErrorTypes _error = ErrorTypes.NoError;
        private string _appName;
        private Visibility _downloadSuccessVisibility = Visibility.Collapsed;
        private double _downloadProgress = 0;
        private Visibility _installationSuccessVisibility = Visibility.Collapsed;
        private double _installationProgress = 0;
        private MainWindow mainWindow;
        private string _processName;
        /// <summary>
        /// Grows by one on every timer tick, so each tick adds more progress than the last.
        /// </summary>
        private float progressStep = 1;
        private System.Timers.Timer progressTimer;

        /// <summary>
        /// Application Name to be uplifted.
        /// </summary>
        public String AppName
        {
            get { return AppConstants.UserFriendlyAppName; }
        }

        public String UpgradeTitle
        {
            get { return AppConstants.UserFriendlyAppName + " " + LocalizationHelper.GetLocalizedString("S_Upgrade"); }
        }

        /// <summary>
        /// Variable to hide or unhide the success Image in download
        /// </summary>
        public Visibility DownloadSuccessVisibility
        {
            get { return _downloadSuccessVisibility; }
            set
            {
                if (_downloadSuccessVisibility == value)
                    return;

                _downloadSuccessVisibility = value;
                // Call RaisePropertyChanged whenever the property is updated
                RaisePropertyChanged("DownloadSuccessVisibility");
            }
        }

        /// <summary>
        /// Variable to hide or unhide the success Image in installation
        /// </summary>
        public Visibility InstallationSuccessVisibility
        {
            get { return _installationSuccessVisibility; }
            set
            {
                if (_installationSuccessVisibility == value)
                    return;

                _installationSuccessVisibility = value;
                // Call RaisePropertyChanged whenever the property is updated
                RaisePropertyChanged("InstallationSuccessVisibility");
            }
        }

        /// <summary>
        /// Variable to show Download progress.
        /// </summary>
        public double DownloadProgress
        {
            get { return _downloadProgress; }
            set
            {
                if (_downloadProgress == value)
                    return;

                _downloadProgress = value;
                // Call RaisePropertyChanged whenever the property is updated
                RaisePropertyChanged("DownloadProgress");
            }
        }

        /// <summary>
        /// Variable to show Installation progress.
        /// </summary>
        public double InstallationProgress
        {
            get { return _installationProgress; }
            set
            {
                if (_installationProgress == value)
                    return;

                _installationProgress = value;
                // Call RaisePropertyChanged whenever the property is updated
                RaisePropertyChanged("InstallationProgress");
            }
        }

        public MainViewModel(MainWindow mainWindow)
        {
            // The same name serves two purposes: with ".exe" it is the file launched from the
            // install path, and without it it is the name used to find running instances.
            _processName = AppConstants.AppName + AppConstants.BuildType + ".exe";
            this.mainWindow = mainWindow;
            BackgroundWorker checkForUpdateWorker = new BackgroundWorker();
            checkForUpdateWorker.DoWork += new DoWorkEventHandler(_checkForUpdateWorker_DoWork);
            checkForUpdateWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_checkForUpdateWorker_RunWorkerCompleted);
            LogUtility.Logger.Log("Updator:PC App Update started");
            // The work runs on a pool thread, and RunWorkerCompleted is raised on the context the
            // worker was created on.
            checkForUpdateWorker.RunWorkerAsync(5000);
        }

        /// <summary>
        /// Works depth-first: it deletes the files in a directory, recurses into each subdirectory,
        /// and then removes the emptied directory non-recursively. Clearing attributes first lets
        /// read-only files be deleted. A missing directory makes Directory.GetFiles throw.
        /// </summary>
        public void DeleteDirectory(string target_dir)
        {
            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
            {
                DeleteDirectory(dir);
            }
            Directory.Delete(target_dir, false);
        }
        private void _checkForUpdateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Failures are swallowed, so a missing or locked updater directory never prevents
                // the application from launching.
                DeleteDirectory(AppConstants.UpdatordirectoryPath);
            }
            catch { }
            // e.Error is only set for exceptions that escape DoWork, such as a failure while
            // ending processes. Installer failures are caught inside DoWork and set _error there.
            if (e.Error != null)
                _error = ErrorTypes.ErrorInUpgradeQSPSC;
            if (_error == ErrorTypes.NoError)
            {
                // The success message is shown only on this path. On failure the error message is
                // shown instead, and the application is still launched.
                _LaunchPCApp(true);
            }
            else
            {
                DisplayMessages();
                _LaunchPCApp(false);
            }
        }

        private void _LaunchPCApp(bool isShowMessage)
        {
            try
            {
                // Shows the installation tick, then waits four seconds before the message and the
                // launch.
                InstallationSuccessVisibility = Visibility.Visible;
                String processPath = AppConstants.InstallPath;
                processPath = processPath + Path.DirectorySeparatorChar + _processName;
                Thread.Sleep(4000);
                if (isShowMessage)
                {
                    String message = AppConstants.UserFriendlyAppName + " " + LocalizationHelper.GetLocalizedString("M_Has_Been_Successfully_Upgraded");
                    System.Windows.MessageBox.Show(mainWindow, message, AppConstants.UserFriendlyAppName);
                }

                Process newProcess = Process.Start(processPath);
            }
            catch (Exception failedToStart)
            {
                // A failed start is logged and the user is told to start the application manually.
                // The window closes in either case.
                LogUtility.Logger.Log(("Updator:Failed to launch QuickSetPro Smart Client, please launch it manually."), LogFile.LogLevel.DEBUG);
                LogUtility.Logger.LogException(failedToStart);
                String message = LocalizationHelper.GetLocalizedString("M_Failed_To_Launch") + " " + AppConstants.UserFriendlyAppName + " " + LocalizationHelper.GetLocalizedString("M_Please_Launch_Manually");
                System.Windows.MessageBox.Show(mainWindow, message, AppConstants.UserFriendlyAppName);
            }
            mainWindow.Close();
        }

        private void DisplayMessages()
        {
            String error = String.Empty;
            String errorTitle = LocalizationHelper.GetLocalizedString("H_Error");
            // Both error types show the same localized message. NoError shows nothing.
            switch (_error)
            {
                case ErrorTypes.ErrorInQSPSCDownload:
                    System.Windows.MessageBox.Show(mainWindow,LocalizationHelper.GetLocalizedString("M_Error_Download_PC_APP"), AppConstants.UserFriendlyAppName);
                    break;
                case ErrorTypes.ErrorInUpgradeQSPSC:
                     System.Windows.MessageBox.Show(mainWindow,LocalizationHelper.GetLocalizedString("M_Error_Download_PC_APP"), AppConstants.UserFriendlyAppName);
                    break;
            }
        }

        //Worker thread for checking if any update is available
        private void _checkForUpdateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            _error = ErrorTypes.NoError;

            // GetProcessesByName expects a name without its extension, so "X.exe" becomes "X". The
            // constructor always appends ".exe", so IndexOf finds it.
            Process[] processBeforeUpdate = Process.GetProcessesByName(_processName.Substring(0,_processName.IndexOf(".exe")));

            foreach(Process process in processBeforeUpdate)
            {
                LogUtility.Logger.Log("Updator:" + process.ProcessName + " Killed." , LogFile.LogLevel.INFO);
                process.Kill();
                // Waiting on each instance means the installer starts only after every running
                // copy has ended.
                process.WaitForExit();
            }

            LocalUpdate latestQSPSCUpdate = DownloadManager.GetLatestUpdate(AppConstants.PC_APP_UPDATE_TYPE_ID);

            LogUtility.Logger.Log("Updator:Getting latest version of PC App", LogFile.LogLevel.INFO);

            if (_error == ErrorTypes.NoError)
            {
                try
                {
                    // If no update is found, latestQSPSCUpdate may be null. The resulting
                    // exception is caught below and becomes ErrorInUpgradeQSPSC.
                    String filePath = AppConstants.AppDataDownloadCenterLocation + @"\PC_App\" + latestQSPSCUpdate.FilePath;
                    ProcessStartInfo process = new ProcessStartInfo();
                    process.FileName = filePath;
                    process.Arguments = " /S /l* /v/qn";
                    process.UseShellExecute = true;
#pragma warning disable
                    process.CreateNoWindow = true;
#pragma warning restore
                    // The "runas" verb asks for elevation and needs UseShellExecute to be true. If
                    // the user declines, Process.Start throws and the catch records an upgrade
                    // error.
                    process.Verb = "runas";

                     LogUtility.Logger.Log("Updator:Launching installer", LogFile.LogLevel.INFO);
                     // Progress is time-based, not read from the installer. The timer ticks every
                     // second, and its handler runs on a pool thread.
                     progressTimer = new System.Timers.Timer(1000);
                     DownloadProgress = 0;
                     progressTimer.Elapsed += new System.Timers.ElapsedEventHandler(progressTimer_Elapsed);
                     progressTimer.Start();

                    Process proc = Process.Start(process);

                    proc.WaitForExit();
                    // Turns a nonzero installer exit code into an exception, so it takes the same
                    // error path as a failed start.
                    if (proc.ExitCode != 0)
                        throw new Win32Exception(proc.ExitCode);
                    // Only a successful exit moves the bar to 100. Otherwise it stays wherever the
                    // timer left it.
                    DownloadProgress = 100;
                    LogUtility.Logger.Log("Updator:Upgrade completed", LogFile.LogLevel.INFO);
                }
                catch (Exception proccessFailed)
                {
                    _error = ErrorTypes.ErrorInUpgradeQSPSC;
                    LogUtility.Logger.LogException(proccessFailed);
                }
            }
        }

        private void progressTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (DownloadProgress < 90)
            {
                // The step is used and then incremented, so tick n adds n/0.6. After n ticks the
                // total is n(n+1)/2/0.6: tick 1 reaches 1.67, tick 2 reaches 5, and tick 10
                // reaches 91.67. The next tick then stops the timer.
                DownloadProgress += progressStep++ / 0.6F;
            }
            else
            {
                progressTimer.Stop();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;


        // This method is called by the Set accessor of each property.
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // Take a copy of the handler to ensure thread safety
            PropertyChangedEventHandler handler = PropertyChanged;
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot cause a null invocation.
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }


    }
}
