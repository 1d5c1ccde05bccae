/*
 * Runs a mostly hidden launcher window that starts or brings forward the desktop application when
 * a matching USB device is attached, and shows update balloons from a tray icon. At startup it
 * syncs with the download server, checks any disk already attached, and then watches for new
 * volumes, through WMI volume-change events on newer Windows and through UsbManager otherwise.
 * Each arrival is checked against the device's properties file and OEM code before the application
 * is launched or activated. An hourly-by-default DispatcherTimer, a return of network availability
 * and a click on the taskbar icon all lead to ShowBaloon. ShowBaloon compares local version
 * records before and after a sync to decide whether there is news to show. The window binds to
 * itself, so the notifying properties drive its XAML.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Xml;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.DownloadCenter;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using LogUtility = Honeywell.TalriVan.HP3000SmartClient.Common.LogUtility;
using LogLevel = Honeywell.TalriVan.HP3000SmartClient.Common.LogFile.LogLevel;

namespace Honeywell.TalriVan.QuickSetProLauncher
{
    public partial class MainWindow : INotifyPropertyChanged
    {
        /// <summary>
        /// Matched case-insensitively as a substring of the WMI disk model in GetAvailableDisks, so
        /// any model text that contains it counts as the device.
        /// </summary>
        public const string ProductName = "TALRIVAN HP3000";
        /// <summary>
        /// Length of the update-check period in minutes, because InitializeTimer passes it as the
        /// minutes argument of TimeSpan. It defaults to 60 and can be replaced only by a positive
        /// config value read before the timer is built.
        /// </summary>
        public int CHECK_UPDATE_TIME_INTERVAL = 60;
        private System.Timers.Timer _checkUpdateTimer;
        private DispatcherTimer _checkUpdateDispatcherTimer;
        /// <summary>
        /// Kept as a field so that the started watcher and its EventArrived subscription stay
        /// reachable for the life of the window.
        /// </summary>
        private ManagementEventWatcher _arrivedWatcher;
        private ManagementEventWatcher _removalWatcher;
        /// <summary>
        /// Holds the UsbManager used below the Windows 8 threshold, so that its StateChanged
        /// subscription stays alive.
        /// </summary>
        private UsbManager manager;
        protected RelayCommand _taskbarIconClickCommand;
        private string _psAppVersionNumber;
        private string _message;
        private string _pcAppName;
        private string _QSPAppName ;
        private string _QSPVersionNumber;
        private Visibility _QSPUpdateMessageVisibility;
        private Visibility _PCAppNoUpdateMessageVisibility;
        private Visibility _PCAppUpdateMessageVisibility;
        /// <summary>
        /// Threshold compared with Environment.OSVersion.Version to choose between the WMI volume
        /// watcher and UsbManager.
        /// </summary>
        private Version win8version = new Version(6, 2, 9200, 0);


        public RelayCommand TaskbarIconClickCommand
        {
            // Creates the command on first access and returns the cached instance after that, so
            // every binding shares one command.
            get { return _taskbarIconClickCommand ?? (_taskbarIconClickCommand = new RelayCommand(TaskbarIcon_Click)); }
        }

        public ImageSource OemLogoSource
        {
            get
            {
                // Builds a new image from a pack URI into the resources assembly on every get,
                // using the active OEM icon file name.
                return (ImageSource)new ImageSourceConverter().ConvertFrom("pack://application:,,,/QuickSetProSC.Resources;component/" + AppConstants.CurrentOEMInfromation.ActiveIconFileName);
            }
        }

        public string ApplicationName
        {
            get { return AppConstants.CurrentOEMInfromation.PCUserFriendlyName; }
        }

        public MainWindow()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this window's own properties, which is why the
            // class raises PropertyChanged itself.
            DataContext = this;

        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // A missing or empty setting keeps the default. A non-numeric value makes
            // Convert.ToInt32 throw out of OnInitialized, and zero or a negative value is ignored.
            // For example, "30" gives a 30-minute timer.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["CHECK_UPDATE_TIME_INTERVAL"]))
            {
                int interval = Convert.ToInt32(ConfigurationManager.AppSettings["CHECK_UPDATE_TIME_INTERVAL"]);
                if (interval > 0)
                    CHECK_UPDATE_TIME_INTERVAL = interval;
            }

            // The window is placed at -20,-20 and shown before the timer and launcher start.
            // InitializeLauncher runs synchronously here, so it may already sync, show a balloon
            // or start the desktop app before OnInitialized returns.
            Top = -20;
            Left = -20;
            Show();
            InitializeTimer();
            InitializeLauncher();
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;

            //Show initial messages..
            PCAppName = AppConstants.CurrentOEMInfromation.PCUserFriendlyName;
            QSPAppName = AppConstants.CurrentOEMInfromation.DeviceName;

            // These run after InitializeLauncher, so they overwrite any
            // PCAppUpdateMessageVisibility value that ShowBaloon set during startup.
            QSPUpdateMessageVisibility = Visibility.Collapsed;
            PCAppNoUpdateMessageVisibility = Visibility.Visible;
            PCAppUpdateMessageVisibility = Visibility.Collapsed;
        }

        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            //Internet connection restored: sync and show messages..
            if (e.IsAvailable)
            {
                // The network event is raised off the UI thread. Invoke moves the sync and the
                // balloon onto the UI thread, where bound properties and the tray icon are
                // updated, and blocks the event thread until the work is done.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ShowBaloon(true, true);
                }));
            }
        }

        private void InitializeTimer()
        {
            _checkUpdateDispatcherTimer = new DispatcherTimer();
            // Tick runs on the UI thread, so each periodic server sync in ShowBaloon also runs on
            // the UI thread.
            _checkUpdateDispatcherTimer.Tick += _checkUpdateTimer_Elapsed;
            // TimeSpan(days, hours, minutes, seconds). With the default of 60, the first tick
            // comes an hour after start.
            _checkUpdateDispatcherTimer.Interval = new TimeSpan(0, 0, CHECK_UPDATE_TIME_INTERVAL, 0);
            _checkUpdateDispatcherTimer.Start();
        }

        /// <summary>
        /// Backed by _psAppVersionNumber. This setter and the ones below raise PropertyChanged on
        /// every set, even when the value has not changed.
        /// </summary>
        public string PCAppVersionNumber
        {
            get { return _psAppVersionNumber; }
            set
            {
                _psAppVersionNumber = value;
                RaisePropertyChanged("PCAppVersionNumber");
            }
        }


        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged("Message");
            }
        }

        public string PCAppName
        {
            get { return _pcAppName; }
            set
            {
                _pcAppName = value;
                RaisePropertyChanged("PCAppName");
            }
        }

        public string QSPAppName
        {
            get { return _QSPAppName; }
            set
            {
                _QSPAppName = value;
                RaisePropertyChanged("QSPAppName");
            }
        }

        public string QSPVersionNumber 
        {
            get { return _QSPVersionNumber; }
            set
            {
                _QSPVersionNumber = value;
                RaisePropertyChanged("QSPVersionNumber");
            }
        }

        public Visibility QSPUpdateMessageVisibility
        {
            get { return _QSPUpdateMessageVisibility; }
            set
            {
                _QSPUpdateMessageVisibility = value;
                RaisePropertyChanged("QSPUpdateMessageVisibility");
            }
        }

        public Visibility PCAppNoUpdateMessageVisibility 
        {
            get { return _PCAppNoUpdateMessageVisibility; }
            set
            {
                _PCAppNoUpdateMessageVisibility = value;
                RaisePropertyChanged("PCAppNoUpdateMessageVisibility");
            }
        }

        public Visibility PCAppUpdateMessageVisibility 
        {
            get { return _PCAppUpdateMessageVisibility; }
            set
            {
                _PCAppUpdateMessageVisibility = value;
                RaisePropertyChanged("PCAppUpdateMessageVisibility");
            }
        }

        /// <summary>
        /// Collects three versions: the installed PC app version from the settings XML, and the
        /// local PC and device versions from DownloadManager. It reads the local pair both before
        /// and after an optional sync. ReadAppData throws when the settings file is missing, and
        /// that exception is not caught here.
        /// </summary>
        private void ShowBaloon(bool shouldSync, bool isCalledFromTimerTick)
        {
            string installedPCAppVersion = ReadAppData("Version");
            string downloadedPCAppVersion = DownloadManager.GetLatestLocalVersion(AppConstants.CurrentOEMInfromation.UpdateTypeId);
            // Local versions are captured before the sync so that they can be compared afterwards.
            // A difference means this sync brought in something new.
            string downloadedQSPAppVersion = DownloadManager.GetLatestLocalVersion(2001);

            //only on Tick and anytime internet is connected..
            if (shouldSync)
            {
                DownloadManager.SynchronizeWithServer();
            }

            string latestPCAppVersion = DownloadManager.GetLatestLocalVersion(AppConstants.CurrentOEMInfromation.UpdateTypeId);
            string latestQSPVersion = DownloadManager.GetLatestLocalVersion(2001);
            StringBuilder displayMessage = new StringBuilder();

            string phoneCHSText = $@"<B>{AppConstants.CurrentOEMInfromation.DeviceName}'s</B> available version is: <B> {{0}}</B>. To update the handheld please connect the device to PC and update.";
            string pcText = $@"A later version <B>{{0}}</B> of <B> {AppConstants.CurrentOEMInfromation.PCUserFriendlyName}</B> is available, would you like to update?";

            displayMessage.Append(string.Format(phoneCHSText, latestQSPVersion));
            displayMessage.Append(@"<LineBreak/><LineBreak/>");
            // The comparison is exact string equality, so "1.2" and "1.2.0" count as different and
            // the update line is shown. Equal strings hide it.
            if (!installedPCAppVersion.Equals(latestPCAppVersion))
            {
                PCAppUpdateMessageVisibility = Visibility.Visible;
                displayMessage.Append(string.Format(pcText, latestPCAppVersion));
            }
            else
            {
                PCAppUpdateMessageVisibility = Visibility.Collapsed;
            }

            // Timer and network calls show the balloon only when the sync changed a local version.
            // Clicks and device checks always show it. For example, if the local PC version was
            // 1.2 before the sync and 1.3 after, the balloon appears even though the device
            // version has not changed.
            if (isCalledFromTimerTick)
            {
                //On timer tick show the notification only for new updates
                if (!(downloadedPCAppVersion.Equals(latestPCAppVersion) && downloadedQSPAppVersion.Equals(latestQSPVersion)))
                {
                    QSPNotificationBalloon balloon = new QSPNotificationBalloon();
                    balloon.AppName = AppConstants.CurrentOEMInfromation.PCUserFriendlyName;
                    balloon.QSPAppName= AppConstants.CurrentOEMInfromation.DeviceName;

                    // Message is also set on the window, so its own bound text matches the last
                    // balloon that was shown.
                    Message = displayMessage.ToString();
                    balloon.Message = displayMessage.ToString();
                    balloon.PCAppUpdateMessageVisibility = PCAppUpdateMessageVisibility;
                    // Slides the custom balloon in from the tray icon with a timeout argument of
                    // 4000.
                    MyNotifyIcon.ShowCustomBalloon(balloon, PopupAnimation.Slide, 4000);
                }
            }
            else
            {
                QSPNotificationBalloon balloon = new QSPNotificationBalloon();
                balloon.AppName = AppConstants.CurrentOEMInfromation.PCUserFriendlyName;
                balloon.QSPAppName = AppConstants.CurrentOEMInfromation.DeviceName;

                Message = displayMessage.ToString();
                balloon.Message = displayMessage.ToString();
                balloon.PCAppUpdateMessageVisibility = PCAppUpdateMessageVisibility;
                MyNotifyIcon.ShowCustomBalloon(balloon, PopupAnimation.Slide, 4000);
            }
        }

        private void TaskbarIcon_Click()
        {
            // A click shows the current state without syncing with the server first.
            ShowBaloon(false, false);
        }

        private void _checkUpdateTimer_Elapsed(object sender, EventArgs e)
        {
            ShowBaloon(true, true);
        }

        /// <summary>
        /// Returns DateTime.MinValue when the file is missing or its first line is empty. Otherwise
        /// it parses that line with the current culture, which is the same format
        /// _UpdateLastRunTime writes.
        /// </summary>
        private DateTime _getLastRunTime()
        {
            DateTime time = DateTime.MinValue;
            string filePath = AppConstants.AppDataLocation + "\\LastUpdateRunTime.txt";
            if (File.Exists(filePath))
            {
                using (TextReader tr = new StreamReader(AppConstants.AppDataLocation + "\\LastUpdateRunTime.txt"))
                {
                    string strTime = tr.ReadLine();
                    if (!string.IsNullOrEmpty(strTime))
                    {
                        time = Convert.ToDateTime(strTime);
                    }
                }
            }
            return time;
        }

        private void _UpdateLastRunTime()
        {
            // The false argument overwrites the file, so it always holds a single timestamp line.
            // The AppData directory must already exist, which InitializeLauncher ensures by
            // calling _InitializeDirectories first.
            using (TextWriter tw = new StreamWriter(AppConstants.AppDataLocation + "\\LastUpdateRunTime.txt", false))
            {
                tw.WriteLine(DateTime.Now.ToString());
            }
        }

        private void InitializeLauncher()
        {
            LogUtility.Logger.LogHeader("Launcher:In InitializeLauncher");
            // Order matters here: the directories must exist before the sync and the run-time file
            // write. A device attached before start is handled before the watchers begin, so it
            // does not depend on an arrival event.
            _InitializeDirectories();
            LogUtility.Logger.Log("Launcher:Sync With Server Started");
            DownloadManager.SynchronizeWithServer();
            LogUtility.Logger.Log("Launcher:Sync With Server Completed");
            _UpdateLastRunTime();
            InitializeConnectedDevice();
            try
            {
                if (Environment.OSVersion.Version >= win8version)
                {
                    // Subscribes only to Win32_VolumeChangeEvent rows whose EventType is 2, which
                    // WMI uses for a volume arriving. Its handler runs on a WMI thread rather than
                    // the UI thread.
                    WqlEventQuery query = new WqlEventQuery("SELECT * FROM Win32_VolumeChangeEvent WHERE EventType = 2");
                    _arrivedWatcher = new ManagementEventWatcher();
                    _arrivedWatcher.EventArrived += _watcher_EventArrived;
                    _arrivedWatcher.Query = query;
                    _arrivedWatcher.Start();
                }
                else
                {
                    LogUtility.Logger.Log("Launcher:XP");
                    manager = new UsbManager();
                    manager.StateChanged += DoStateChanged;
                }
            }
            catch (Exception ex)
            {
                // If the watcher setup fails, the error is only logged. Later device arrivals are
                // then not detected until the launcher restarts.
                LogUtility.Logger.Log("Launcher:An error occurred while adding watcher (WqlEventQuery). Additional Information: ");
                LogUtility.Logger.LogException(ex);
            }

        }

        private void InitializeConnectedDevice()
        {
            UsbDiskCollection col = UsbManager.GetAvailableDisksStatic(String.Empty);
            if (col != null && col.Count > 0)
            {
                // Only the first disk in the collection is examined, even when several are
                // attached.
                if (_IsThisCorrectOEM(col[0].Name))
                {
                    LogUtility.Logger.Log("Found disk");
                    var installedApp = AppConstants.CurrentOEMInfromation.PCAppName + AppConstants.BuildType;

                    Process[] allProcesses = Process.GetProcessesByName(installedApp);
                    // The loop returns on the first match, so only one already running instance is
                    // activated and no second copy is launched. The process name is the exe name
                    // without ".exe", matching LaunchDesktopApplication.
                    foreach (Process proc in allProcesses)
                    {
                        _ActivateWindow(proc);
                        return;
                    }
                    LaunchDesktopApplication();
                }
                else
                {
                    // The sync has just run in InitializeLauncher, so the balloon here is shown
                    // without another sync.
                    ShowBaloon(false, false);
                }

            }
            else
            {
                LogUtility.Logger.Log("Could not Found disk");
                ShowBaloon(false, false);

            }
        }

        private void _watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {

            if (e.NewEvent.Properties.Count > 0)
            {
                // DriveName holds a drive root such as "E:", to which _HandelDeviceConnection
                // appends "\Data\...".
                string driveName = Convert.ToString(e.NewEvent.Properties["DriveName"].Value);
                if (!string.IsNullOrEmpty(driveName))
                {
                    _HandelDeviceConnection(driveName);
                }
            }
        }

        private void _ActivateWindow(Process proc)
        {
            try
            {
                var windowHandle = Win32.FindWindow("QuickSetProSC", AppConstants.CurrentOEMInfromation.PCUserFriendlyName);
                // Restores and focuses the process's main window. The try/catch swallows any
                // failure, such as a handle that is not yet available, so activation is best
                // effort.
                Win32.ShowWindow(proc.MainWindowHandle, 9);
                Win32.SetForegroundWindow(proc.MainWindowHandle);
            }
            catch { }
        }

        /// <summary>
        /// Takes object so it matches the WaitCallback signature used by
        /// ThreadPool.QueueUserWorkItem. It is always called off the UI thread, from either WMI or
        /// the pool.
        /// </summary>
        private void _HandelDeviceConnection(object deviceName)
        {
            string drive = (string)deviceName;
            LogUtility.Logger.Log("Launcher:Device arrived" + drive);
            try
            {
                // Three checks come before a launch: the properties file must exist, the OEM code
                // must match, and WMI must confirm a USB disk of the product model on this drive.
                // If the app is already running, it is activated instead.
                FileInfo file = new FileInfo(drive + "\\Data\\Properties\\Properties.txt");
                if (file.Exists)
                {
                    if (_IsThisCorrectOEM(drive))
                    {
                        var installedApp = AppConstants.CurrentOEMInfromation.PCAppName + AppConstants.BuildType;
                        Process[] allProcesses = Process.GetProcessesByName(installedApp);
                        foreach (Process proc in allProcesses)
                        {
                            _ActivateWindow(proc);
                            return;
                        }
                        var col = GetAvailableDisks(drive);
                        if (col != null && col.Count > 0)
                        {
                            LogUtility.Logger.Log("Launcher:QuickSetPro device identified.", LogLevel.Information);
                            LaunchDesktopApplication();
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                LogUtility.Logger.Log("Launcher:An error occurred while launching. Additional Information");
                LogUtility.Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Compares the whole text of OEMSettings.bin with the AppCode setting, ignoring case.
        /// "ABC" in config matches "abc" in the file, but a trailing newline in the file makes it
        /// fail. A missing file or a missing AppCode returns false.
        /// </summary>
        private bool _IsThisCorrectOEM(string drive)
        {
            bool isCorrectOne = false;
            string appId = ConfigurationManager.AppSettings["AppCode"];
            if (File.Exists(drive + "\\Data\\Settings\\OEMSettings.bin"))
            using (TextReader tr = File.OpenText(drive + "\\Data\\Settings\\OEMSettings.bin"))
            {
                string id = tr.ReadToEnd();
                if (appId != null && appId.Equals(id, StringComparison.InvariantCultureIgnoreCase))
                {
                    isCorrectOne = true;
                }
            }
            return isCorrectOne;
        }

        private void DoStateChanged(UsbStateChangedEventArgs e)
        {
            // Removal and other state changes are ignored. Arrivals are handed to the thread pool
            // so that the file and WMI checks do not run on the caller's thread.
            if (e.State == UsbStateChange.Added)
            {
                LogUtility.Logger.Log("Launcher:Device arrived");

                ThreadPool.QueueUserWorkItem(_HandelDeviceConnection, e.Disk.Name);
            }
        }

        private void _InitializeDirectories()
        {
            if (!Directory.Exists(AppConstants.AppDataLocation))
                Directory.CreateDirectory(AppConstants.AppDataLocation);

            if (!Directory.Exists(AppConstants.AppDataDownloadCenterLocation))
                Directory.CreateDirectory(AppConstants.AppDataDownloadCenterLocation);
        }

        /// <summary>
        /// Looks up //Settings//Setting by its Key attribute and returns its Value attribute. A
        /// missing setting returns an empty string, but a missing file throws
        /// FileNotFoundException.
        /// </summary>
        private string ReadAppData(string key)
        {
            var currentValue = String.Empty;

            var path = AppConstants.AppDataLocation + Path.DirectorySeparatorChar + AppConstants.SettingsFileName;

            if (File.Exists(path))
            {
                var doc = new XmlDocument();
                doc.Load(path);
                var settingsNode = doc.SelectSingleNode("//Settings//Setting[@Key='" + key + "']");
                if (settingsNode != null)
                {
                    currentValue = settingsNode.Attributes["Value"].Value;
                }
            }
            else
            {
                throw new FileNotFoundException("Settings file is missing from app data!");
            }

            return currentValue;
        }

        /// <summary>
        /// Walks WMI from each USB disk drive to a partition and then to a logical disk, and keeps
        /// only the drive whose logical name equals driveName exactly, such as "E:". It returns at
        /// most one disk, and only when that drive's model contains ProductName. It returns an
        /// empty collection when nothing matches.
        /// </summary>
        public UsbDiskCollection GetAvailableDisks(string driveName)
        {
            var diskCol = new UsbDiskCollection();
            var disks = new ManagementObjectSearcher("select DeviceID, Model from Win32_DiskDrive where InterfaceType='USB'");
            var diskCollection = disks.Get();
            foreach (ManagementObject diskObj in diskCollection)
            {
                var diskDriveToDiskPartition = new ManagementObjectSearcher(
                    string.Format("associators of {{Win32_DiskDrive.DeviceID='{0}'}} where AssocClass = Win32_DiskDriveToDiskPartition", diskObj["DeviceID"])).First();
                // A null result skips drives that have no partition. Only one partition per drive
                // is followed to its logical disk.
                if (diskDriveToDiskPartition == null) continue;

                var logicalDiskToPartition = new ManagementObjectSearcher(
                    string.Format("associators of {{Win32_DiskPartition.DeviceID='{0}'}} where AssocClass = Win32_LogicalDiskToPartition",
                    diskDriveToDiskPartition["DeviceID"])).First();

                if (logicalDiskToPartition == null) continue;

                // This is an object-to-string Equals, so the match is case-sensitive: "e:" would
                // not match "E:".
                if (!logicalDiskToPartition["Name"].Equals(driveName)) continue;

                var volumeInfo = new ManagementObjectSearcher(string.Format("select FreeSpace, Size, VolumeName,DeviceID from Win32_LogicalDisk where Name='{0}'",
                    logicalDiskToPartition["Name"])).First();

                if (diskObj["Model"] != null && diskObj["Model"].ToString().IndexOf(ProductName, 0, StringComparison.InvariantCultureIgnoreCase) > -1)
                {
                    var diskDevice = volumeInfo["DeviceID"].ToString();
                    var disk = new UsbDisk(logicalDiskToPartition["Name"].ToString())
                    {
                        Model = diskObj["Model"].ToString(),
                        Volume = volumeInfo["VolumeName"].ToString(),
                        FreeSpace = (ulong)volumeInfo["FreeSpace"],
                        Size = (ulong)volumeInfo["Size"]
                    };

                    diskCol.Add(disk);
                    // Stops at the first matching drive.
                    break;
                }
            }
            return diskCol;
        }

        private void LaunchDesktopApplication()
        {
            try
            {
                string installedPath = AppConstants.InstallPath;
                string fileName = AppConstants.CurrentOEMInfromation.PCAppName + AppConstants.BuildType + ".exe";
                LogUtility.Logger.Log("Launcher:Launching " + installedPath + "\\" + fileName, LogLevel.Information);
                string filePath = installedPath + "\\" + fileName;
                // Starts InstallPath\<PCAppName><BuildType>.exe. WaitForInputIdle blocks until the
                // new process has an idle message loop, so its MainWindowHandle can be activated.
                Process proc = Process.Start(filePath);
                proc.WaitForInputIdle();
                _ActivateWindow(proc);
                LogUtility.Logger.Log("Launcher:Launch done", LogLevel.Information);
            }
            catch (Exception ex)
            {
                LogUtility.Logger.Log("Launcher:An error occurred while launching! Additional Information:", LogLevel.Error);
                LogUtility.Logger.LogException(ex);
                // Every launch failure is logged and the user is asked to start the application
                // manually. On the device-arrival path, this message box is shown from a
                // background thread.
                MessageBox.Show("Failed to launch the desktop application, Please launch it manually", "QuickSet Pro Desktop Application");
            }
        }

        // Event Handler for PropertyChanged event
        public event PropertyChangedEventHandler PropertyChanged;

        // Method raise PropertyChanged event
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The helper gives the Win32 handle of this window so its extended style can be
            // edited.
            var hwnd = new WindowInteropHelper(this);

            // Update the extended style of the window to add WS_EX_TOOLWINDOW
            int exStyle = (int)Legacy.GetWindowLong(hwnd.Handle, Legacy.GWL_EXSTYLE);
            // The current style is read, this bit is ORed in and the result is written back, so
            // the other extended style bits stay as they were. A tool window does not appear in
            // the taskbar or in Alt+Tab.
            exStyle |= 0x80; // WS_EX_TOOLWINDOW

            // Update the window's extended style
            Legacy.SetWindowLong(hwnd.Handle, Legacy.GWL_EXSTYLE, (IntPtr)exStyle);
        }
    }
}
