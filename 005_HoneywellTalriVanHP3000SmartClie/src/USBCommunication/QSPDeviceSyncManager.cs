/*
 * Detects USB volumes coming and going and treats a volume as the handheld when it carries
 * Data\Properties\Properties.txt, mirroring its state into the main view model and application
 * properties. On Windows 8 or later, two WMI volume-change watchers feed the arrival and removal
 * handlers. On earlier systems a UsbManager state-change event does the same job. An arrival
 * starts a background worker that resolves the disk into _usbDeviceDisk, and the worker's
 * completion calls InitiateDeviceUpdate. That method shows device data, compares the firmware with
 * the newest local update, offers or runs the transfer, and otherwise syncs logs and records the
 * device in Devices.xml. _usbDeviceDisk must be set before InitiateDeviceUpdate runs, because that
 * method and the sync steps read its Name and Volume.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Management;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;

using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.DownloadCenter;


#endregion

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public class QSPDeviceSyncManager
    {
        #region Private Fields

        /// <summary>
        /// Receives every connection, progress and message change this class produces.
        /// </summary>
        private MainViewModelBase _mainViewModel;
        /// <summary>
        /// Created only on systems older than Windows 8, so it stays null when the WMI watchers are
        /// used.
        /// </summary>
        private UsbManager manager;
        /// <summary>
        /// The disk currently treated as the connected device. It is set by the background worker
        /// or GetIfAlreadyConnectedDevice and cleared by the removal handler once the properties
        /// file has gone.
        /// </summary>
        private UsbDisk _usbDeviceDisk;
        /// <summary>
        /// Created and started only on Windows 8 or later, together with _removalWatcher.
        /// </summary>
        private System.Management.ManagementEventWatcher _arrivedWatcher;
        private System.Management.ManagementEventWatcher _removalWatcher;
        /// <summary>
        /// Replaced each time a check starts, so only the most recent worker is referenced.
        /// </summary>
        private AbortableBackgroundWorker backgroundWorker;
        /// <summary>
        /// Windows 8 is version 6.2.9200, so any OS version at or above it takes the WMI path in
        /// the constructor.
        /// </summary>
        private Version win8version = new Version(6, 2, 9200, 0);
        /// <summary>
        /// Stored by InitializeConnectedDevice. When true, InitiateDeviceUpdate shows the
        /// no-repository message if the repository is not initialized or no device is connected.
        /// </summary>
        private bool _hasNoConnectionErrorMessageShown = false;

        #endregion

        /// <summary>
        /// This Class is responsible for checking the Usb Device
        /// Connection state.If UsbDevice is connected it will
        /// update the device information on the main view model.
        /// </summary>
        public QSPDeviceSyncManager(MainViewModelBase mainViewModel)
        {
            // Stored first because every handler wired up below reads the view model.
            _mainViewModel = mainViewModel;
            if (System.Environment.OSVersion.Version >= win8version)
            {
                LogUtility.Logger.Log("Win 8");
                // In Win32_VolumeChangeEvent, EventType 2 is a device arrival and 3 is a device
                // removal, so each watcher hears only one kind.
                System.Management.WqlEventQuery arrivalQuery = new System.Management.WqlEventQuery(
"SELECT * FROM Win32_VolumeChangeEvent WHERE EventType = 2");

                System.Management.WqlEventQuery removalQuery = new System.Management.WqlEventQuery(
                    "SELECT * FROM Win32_VolumeChangeEvent WHERE EventType = 3");

                _arrivedWatcher = new System.Management.ManagementEventWatcher();
                _arrivedWatcher.EventArrived +=
                    new EventArrivedEventHandler(_watcher_EventArrived);
                _arrivedWatcher.Query = arrivalQuery;
                // After Start, events are delivered on a background thread, so the handlers do not
                // run on the UI thread.
                _arrivedWatcher.Start();


                _removalWatcher = new System.Management.ManagementEventWatcher();
                _removalWatcher.EventArrived +=
                    new EventArrivedEventHandler(_removalWatcher_EventArrived);
                _removalWatcher.Query = removalQuery;
                _removalWatcher.Start();
            }
            else
            {
                LogUtility.Logger.Log("Other than win 8");
                manager = new UsbManager();
                // UsbManager reports both Added and Removed through this one event, and
                // DoStateChanged tells them apart.
                manager.StateChanged += new UsbStateChangedEventHandler(DoStateChanged);
            }
        }

        /// <summary>
        /// The removal query gives no drive to check, so _HandelDeviceRemoval decides by whether
        /// the tracked disk's properties file is still present.
        /// </summary>
        void _removalWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            _HandelDeviceRemoval();
        }

        private void _watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Skips events that carry no properties before the DriveName lookup.
            if (e.NewEvent.Properties.Count > 0)
            {
                // DriveName is a drive designator such as "E:", which later has
                // \Data\Properties\Properties.txt appended to it.
                String driveName = Convert.ToString(e.NewEvent.Properties["DriveName"].Value);
                LogUtility.Logger.Log("USB Arrived" + driveName);
                if (!String.IsNullOrEmpty(driveName))
                {
                    // Runs on the watcher's thread; the slow disk lookup is moved to a background
                    // worker inside the connection handler.
                    _HandelDeviceConnection(driveName);
                    DriveInfo[] allDrives = DriveInfo.GetDrives();
                }
            }
        }

        /// <summary>
        /// Because removal of any volume lands here, state is cleared only when the tracked disk no
        /// longer exposes its properties file; other volumes going away change nothing.
        /// </summary>
        private void _HandelDeviceRemoval()
        {
            LogUtility.Logger.Log("USB Removed");
            // When the device is removed
            if (_usbDeviceDisk != null)
            {
                //check if Properties path still exist 
                FileInfo fileInfo = new FileInfo(_usbDeviceDisk.Name + @"\Data\Properties\Properties.txt");

                // If Properties file still exist no need to modify the MainViewModelBase properties
                if (!fileInfo.Exists)
                {

                    // Clears the view model flag and the shared application properties that
                    // ShowDeviceInformation filled, so other code sees no device.
                    _mainViewModel.IsDeviceConnected = false;
                    _usbDeviceDisk = null;


                    Application.Current.Properties["HP3000Disk"] = null;
                    // Save DBVersion into Application Properties
                    Application.Current.Properties["DBVersion"] = string.Empty;

                    // Save FirmwareVersion into Application Properties
                    Application.Current.Properties["FirmwareVersion"] = string.Empty;

                    // Save SerialNumber into Application Properties
                    Application.Current.Properties["SerialNumber"] = string.Empty;


                    // While the device is rebooting its volume is expected to vanish, so the
                    // progress and status messages are left as they are.
                    if (!_mainViewModel.IsDeviceRebooting)
                    {
                        _mainViewModel.IsProgressVisible = false;
                        _mainViewModel.ProgressMessage = string.Empty;
                        _mainViewModel.ProgressValue = string.Empty;
                        _mainViewModel.ThirdMessage = "M_No_Device_Connected";
                        _mainViewModel.FourthMessage = string.Empty;

                    }
                }
            }
            else
            {
                // With no tracked disk, only the fourth status message is cleared.
                _mainViewModel.FourthMessage = string.Empty;
            }
        }

        /// <summary>
        /// Takes an object so it can be queued directly to the ThreadPool by DoStateChanged, and is
        /// called with a string drive name in both paths.
        /// </summary>
        private void _HandelDeviceConnection(object drive)
        {
            String driveName = (string)drive;
            LogUtility.Logger.Log("USB Arrived");
            // Arrivals are ignored while a device is already connected, so a second volume does
            // not replace the first one.
            if (!_mainViewModel.IsDeviceConnected)
            {
                LogUtility.Logger.Log("New USB Device");
                FileInfo fileInfo = new FileInfo(driveName + @"\Data\Properties\Properties.txt");
                // Only volumes carrying the properties file start the check; anything else is
                // dropped here.
                if (fileInfo.Exists)
                {
                    LogUtility.Logger.Log("Initiating to check if this is qsp");
                    backgroundWorker = new AbortableBackgroundWorker();
                    backgroundWorker.DoWork += CheckIfThisDeviceIsQSPAsync;
                    backgroundWorker.RunWorkerCompleted += CheckIfThisDeviceIsQSPAsync_RunWorkerCompleted;
                    // The drive name becomes e.Argument in CheckIfThisDeviceIsQSPAsync.
                    backgroundWorker.RunWorkerAsync(driveName);
                }
            }
        }

        /// <summary>
        /// This Method Handel the changes for QSP usb device addition
        /// or removal
        /// </summary>
        /// <param name="e"></param>
        private void DoStateChanged(UsbStateChangedEventArgs e)
        {
            // When the devie is added
            if (e.State == UsbStateChange.Added)
            {
                // Runs the connection check on a thread pool thread instead of inside UsbManager's
                // event handler.
                ThreadPool.QueueUserWorkItem(_HandelDeviceConnection, e.Disk.Name);
            }
            else if (e.State == UsbStateChange.Removed)
            {
                _HandelDeviceRemoval();
            }
        }

        /// <summary>
        /// Returns the first available disk that has the properties file and stores it as the
        /// current device. Returns null when the collection is null or no disk qualifies.
        /// </summary>
        public UsbDisk GetIfAlreadyConnectedDevice()
        {
            UsbDisk foundDevice = null;
            // Handle the device, if this is the connected device
            string mDeviceVolumeName = string.Empty;
            UsbDiskCollection mDevices = null;
            mDevices = UsbManager.GetAvailableDisksStatic(mDeviceVolumeName);
            if (mDevices != null)
            {
                for (int i = 0; i < mDevices.Count; i += 1)
                {
                    FileInfo fileInfo = new FileInfo(mDevices[i].Name + @"\Data\Properties\Properties.txt");
                    if (fileInfo.Exists)
                    {
                        foundDevice = mDevices[i];
                        _usbDeviceDisk = foundDevice;
                        break;
                    }
                }
            }
            return foundDevice;
        }

        /// <summary>
        /// Requires _usbDeviceDisk to be set. It shows the device information, then offers or runs
        /// a firmware update when the local repository has a differing version. Otherwise it leaves
        /// a manual update button and syncs logs.
        /// </summary>
        public void InitiateDeviceUpdate(bool shouldAskForUpdate,bool shouldShowUpToDate=false)
        {
            _mainViewModel.IsCheckUpdateEnabled = true;
            LogUtility.Logger.Log("New Device");
            // Read Properties file
            BPropertiesFileHeader header =
                PropertyFileHelper.ReadPropertyFileHeader(_usbDeviceDisk.Name);
            // Sets IsDeviceConnected to true when the disk is not null, which the next condition
            // depends on.
            ShowDeviceInformation(header, _usbDeviceDisk);
            LogUtility.Logger.Log("Device info shown");
            if (_mainViewModel.IsDeviceConnected && DownloadManager.HasLocalRepositoryInitialized())
            {
                // Check Updates for the device
                LocalUpdate latestUpdate = GetLatestLocalUpdate(_mainViewModel.FirmwareVersion);
                LogUtility.Logger.Log("got an update info");
                if (latestUpdate != null)
                {
                    LogUtility.Logger.Log("update found showing message");
                    _mainViewModel.DeviceUpdateButtonVisibility = Visibility.Visible;
                    bool result = true;
                    // When no prompt is wanted, result stays true and the update proceeds without
                    // asking.
                    if (shouldAskForUpdate)
                    {
                        string Question = LocalizationHelper.GetLocalizedString("S_Question");
                        string messageStr = LocalizationHelper.GetLocalizedString("M_New_Version_Device_Found");
                        result = MessageBoxHelper.ShowYesNoMessageVAsync(_mainViewModel.Window, Question, string.Format(messageStr, "(" + latestUpdate.VersionNumber + ")"));                       
                    }
                    if (result)
                    {
                        // The flag blocks a second concurrent update; Update also sets it, and it
                        // is reset once Update returns.
                        if (!_mainViewModel.HasDeviceUpdateStarted)
                        {
                            _mainViewModel.HasDeviceUpdateStarted = true;
                            Update(_usbDeviceDisk, _mainViewModel.FirmwareVersion, latestUpdate);
                            _mainViewModel.HasDeviceUpdateStarted = false;
                        }
                        else
                        {
                            MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "S_Info",
                                             "M_Update_Already_InProgress");
                        }
                    }
                    else
                    {
                        // When the update is declined, the Update Now button appears with the
                        // version number, the check button is hidden and no further prompt is
                        // requested; logs are still synced.
                        if (CheckDeviceUtility.CheckDeviceAvailable())
                        {
                            _mainViewModel.DeviceUpdateNowButtonVisibility = Visibility.Visible;
                            _mainViewModel.DeviceUpdateVersionNumber = latestUpdate.VersionNumber;
                            _mainViewModel.DeviceCHeckUpdateButtonVisibility = Visibility.Collapsed;
                            _mainViewModel.ShallAskForUpdateOfDevice = false;
                            // change the header only if firmware update is available
                            _mainViewModel.FirmwareUpdateStatus = "!";
                            CheckDeviceForFileSync(header);
                        }

                    }
                }
                else
                {
                    // No newer local update: hides the Update Now button and restores the check
                    // button.
                    _mainViewModel.DeviceUpdateNowButtonVisibility = Visibility.Collapsed;
                    _mainViewModel.DeviceUpdateVersionNumber = string.Empty;
                    _mainViewModel.DeviceCHeckUpdateButtonVisibility = Visibility.Visible;
                    if (shouldShowUpToDate)
                    {
                        MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "S_Info", "S_Firmware_Is_Up_To_Date");
                    }
                    CheckDeviceForFileSync(header);
                }

            }
            else
            {
                // Reached when the repository is not initialized or no device is connected; the
                // message appears only when the caller passed true to InitializeConnectedDevice.
                if (_hasNoConnectionErrorMessageShown)
                    MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "S_Info", "M_No_Repository_No_Internet");
            }
        }

        /// <summary>
        /// this method shuld be initatied after the device has the firmware updated
        /// </summary>
        private void CheckDeviceForFileSync(BPropertiesFileHeader header)
        {
            
            // Builds a per-device folder under Devices named by ChipSerialNo, with NGLogs and
            // Config subfolders. It does nothing when the header or serial is null.
            if (header != null && header.ChipSerialNo != null)
            {
                string devicePath = AppConstants.AppDataDownloadCenterLocation + @"\Devices\" + header.ChipSerialNo;
                if (!Directory.Exists(devicePath))
                {
                    Directory.CreateDirectory(devicePath);
                    Directory.CreateDirectory(devicePath + @"\NGLogs");
                    Directory.CreateDirectory(devicePath + @"\Config");
                }
                // Also covers a device folder that exists but lacks one of its subfolders.
                if (!Directory.Exists(devicePath + @"\NGLogs"))
                {
                    Directory.CreateDirectory(devicePath + @"\NGLogs");
                }
                if (!Directory.Exists(devicePath + @"\Config"))
                {
                    Directory.CreateDirectory(devicePath + @"\Config");
                }
                // The device's logs are copied into its NGLogs folder, where the analytics view
                // lists them, and the device is recorded in Devices.xml.
                foreach (FileInfo logFile in new DirectoryInfo(_usbDeviceDisk.Name + AppConstants.QSP_NGLOG_LOCATION).GetFiles())
                {
                    // Overwrite is true, so reconnecting the device refreshes copies that already
                    // exist.
                    logFile.CopyTo(devicePath + @"\NGLogs\" + logFile.Name, true);
                }
                RecordDevice(header.ChipSerialNo);
            }
        }

        /// <summary>
        /// Adds the device to Devices.xml, named by its volume label, unless it is listed already.
        /// </summary>
        private void RecordDevice(string serialNumber)
        {
            // The file is read whole if present, extended, and rewritten whole; with no file, it
            // starts from a new Devices instance.
            string devicesFile = AppConstants.AppDataDownloadCenterLocation + @"\" + AppConstants.DEVICE_CONFIG_FILE_NAME;
            var serializer = new XmlSerializer(typeof(Devices));
            Devices devices = new Devices();
            if (File.Exists(devicesFile))
            {
                // DTDs are prohibited and no resolver is used; CloseInput makes disposing the
                // reader also close the StreamReader.
                XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, CloseInput = true };
                using (XmlReader reader = XmlReader.Create(new StreamReader(devicesFile), readerSettings))
                {
                    devices = (Devices)serializer.Deserialize(reader);
                }
            }
            // Entries are matched by serial number, so an existing entry keeps its stored name
            // even if the volume label has changed since.
            if (!devices.DevceList.Any(d => d.SerialNumber == serialNumber))
            {
                devices.DevceList.Add(new Device { SerialNumber = serialNumber, Name = _usbDeviceDisk.Volume });
                // StreamWriter truncates the file, so the serialized list replaces the old
                // contents entirely.
                using (TextWriter writer = new StreamWriter(devicesFile))
                {
                    serializer.Serialize(writer, devices);
                }
            }
        }

        /// <summary>
        /// FirstMessage becomes ready whatever the outcome. A true result continues into
        /// InitiateDeviceUpdate with a prompt and without the up-to-date message.
        /// </summary>
        private void CheckIfThisDeviceIsQSPAsync_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            object result = e.Result;
            _mainViewModel.FirstMessage = "S_Ready";
            // The result is the bool the worker set, defaulting to false when no disk was found.
            if ((bool)result)
            {
                InitiateDeviceUpdate(true, false);
            }
            else
            {
                _mainViewModel.ThirdMessage = "M_No_Device_Connected";
            }
        }

        /// <summary>
        /// Looks up disks for the given drive name and, when any are found, stores the first as
        /// _usbDeviceDisk and reports true. This assignment happens on the worker thread before the
        /// completion handler reads it.
        /// </summary>
        private void CheckIfThisDeviceIsQSPAsync(object sender, DoWorkEventArgs e)
        {
            e.Result = false;
            // The drive name is empty when the worker was started by InitializeConnectedDevice.
            string driveName = e.Argument as string;
            LogUtility.Logger.Log("Getting list of devices drive Name:" + driveName);
            UsbDiskCollection devices = UsbManager.GetAvailableDisksStatic(driveName);
            if (devices != null && devices.Count > 0)
            {
                LogUtility.Logger.Log("Found disk");
                e.Result = true;
                _usbDeviceDisk = devices[0];
            }
            else
            {
                LogUtility.Logger.Log("Could not Found disk");

            }
        }

        /// <summary>
        /// Returns the repository's latest update only when its version differs from currentVersion
        /// in either the major.minor part or the last part. Both versions need at least one dot, or
        /// Substring throws.
        /// </summary>
        internal LocalUpdate GetLatestLocalUpdate(string currentVersion)
        {
            LocalUpdate update = null;
            DownloadManager downloadManager = new DownloadManager();
            update = DownloadManager.GetLatestUpdate(2001);
            if (update != null)
            {
                if (string.IsNullOrEmpty(update.VersionNumber))
                {
                    // A repository entry without a version is treated as an error rather than as
                    // "no update".
                    throw new Exception("update.VersionNumber is null, which is an issue");
                }
                if (!string.IsNullOrEmpty(currentVersion))
                {
                    //major and minor version compare only this and return update if available
                    string A = currentVersion;
                    string A1 = A.Substring(0, A.LastIndexOf("."));
                    string A2 = A.Substring(A.LastIndexOf(".") + 1);
                    string B = update.VersionNumber;
                    string B1 = B.Substring(0, B.LastIndexOf("."));
                    string B2 = B.Substring(B.LastIndexOf(".") + 1);

                    // The parts are compared for inequality, not order. Current "3.2.15" against
                    // "3.3.15" differs in major.minor; against "3.2.14" it differs in the last
                    // part only, and either case returns the update.
                    bool hasMajorMinorHigher = A1 != B1; // major.minor 
                    bool hasDBBbeenChanged = A2 != B2;

                    if (hasMajorMinorHigher || hasDBBbeenChanged)
                    {
                        return update;
                    }
                }
                else
                {
                    // A missing current version throws instead of returning null.
                    throw new Exception("CurrentVersion is null, which is an issue");
                }

            }
            return null;
        }

        /// <summary>
        /// Re-splits both versions the same way as GetLatestLocalUpdate, clears the device's
        /// Data\Firmware files as the flags require, and hands the local update file to
        /// FirmwareTransfer. If the device is unavailable, it resets connection state and shows an
        /// error instead.
        /// </summary>
        internal void Update(UsbDisk disk, string currentVersion, LocalUpdate update)
        {
            if (CheckDeviceUtility.CheckDeviceAvailable())
            {
                _mainViewModel.HasDeviceUpdateStarted = true;
                string A = currentVersion;
                string A1 = A.Substring(0, A.LastIndexOf("."));
                string A2 = A.Substring(A.LastIndexOf(".") + 1);

                string B = update.VersionNumber;
                string B1 = B.Substring(0, B.LastIndexOf("."));
                string B2 = B.Substring(B.LastIndexOf(".") + 1);

                bool hasMajorMinorChanged = A1 != B1; // major.minor 
                bool hasDBBbeenChanged = A2 != B2;

                if (hasMajorMinorChanged || hasDBBbeenChanged)
                {
                    DirectoryInfo directory = new DirectoryInfo(disk.Name + "\\\\" + "Data" + @"\Firmware");

                    // A major.minor change deletes every file in the firmware folder.
                    if (hasMajorMinorChanged)
                    {
                        // delete .run and dbb files in the device
                        foreach (FileInfo dbbFile in directory.GetFiles())
                        {
                            dbbFile.Delete();
                        }

                    }

                    // delete previous firmware file
                    DirectoryInfo directoryFW = new DirectoryInfo(disk.Name + "\\\\" + "Data" + @"\Firmware");
                    // A change in the last part only also clears the firmware folder before the
                    // new file is sent.
                    if (hasDBBbeenChanged)
                    {
                        foreach (FileInfo firmwareFile in directoryFW.GetFiles())
                        {
                            firmwareFile.Delete();
                        }

                    }

                    FileInfo firmwareFileInfo = new FileInfo(AppConstants.AppDataDownloadCenterLocation + "\\Handheld\\" + update.FilePath);
                    FirmwareTransfer firmwareTransfer = new FirmwareTransfer(_mainViewModel);
                    // Both flags go to the transfer, which receives the drive, the file under
                    // Handheld, and the new version number.
                    firmwareTransfer.DoFirmwareTransferAsync(disk.Name, firmwareFileInfo, update.VersionNumber, hasMajorMinorChanged, hasDBBbeenChanged);

                }
            }
            else
            {
                // The device is gone, so data exchange, connection and progress state are reset
                // before the error is shown.
                _mainViewModel.IsDataExchanging = false;
                _mainViewModel.IsDeviceConnected = false;
                _mainViewModel.IsProgressVisible = false;
                MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "H_Error", "M_Device_Disconnected");
            }
        }

        /// <summary>
        /// Looks up the stored name for a serial in Devices.xml and falls back to the serial
        /// itself. That happens when the file is missing, has no matching entry, or the entry's
        /// name is empty.
        /// </summary>
        private string GetDeviceName(string serialNumber)
        {
            string devicePath = AppConstants.AppDataDownloadCenterLocation + @"\Devices.xml";
            if (File.Exists(devicePath))
            {
                var xmlReader = new System.Xml.Serialization.XmlSerializer(typeof(Devices));
                TextReader textReader = new StreamReader(AppConstants.AppDataDownloadCenterLocation + @"\Devices.xml");
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                XmlReader safeReader = XmlReader.Create(textReader, readerSettings);
                Devices task = xmlReader.Deserialize(safeReader) as Devices;
                // Where is deferred but runs over the list already deserialized, so closing the
                // reader first does not affect it.
                IEnumerable<Device> devices = task.DevceList.Where(d => d.SerialNumber == serialNumber);
                textReader.Close();
                if (devices.Any())
                {
                    if (string.IsNullOrEmpty(devices.FirstOrDefault().Name))
                        return serialNumber;
                    else
                        return devices.FirstOrDefault().Name;

                }
                else
                {
                    return serialNumber;
                }
            }
            return serialNumber;
        }

        /// <summary>
        /// Marks the device connected and publishes its versions and serial to the view model and
        /// application properties. For example, Major 3, Minor 2 and DBVersion 15 give
        /// FirmwareVersion "3.2.15" in the view model and "3.2" in the properties.
        /// </summary>
        internal void ShowDeviceInformation(BPropertiesFileHeader header, UsbDisk disk)
        {
            try
            {
                if (disk != null)
                {
                    _mainViewModel.IsDeviceRebooting = false;
                    _mainViewModel.IsProgressVisible = false;
                    _mainViewModel.ProgressMessage = "";

                    _mainViewModel.IsDeviceConnected = true;
                    string dbversion = header.DBVersion.ToString();
                    // Only major.minor is kept here; the DB version is appended for the view model
                    // string on the next line.
                    string firmwareVersion = header.Major.ToString() + "." + header.Minor.ToString();
                    _mainViewModel.FirmwareVersion = firmwareVersion + "." + dbversion;
                    Application.Current.Properties["HP3000Disk"] = disk;
                    // Save DBVersion into Application Properties
                    Application.Current.Properties["DBVersion"] = dbversion;
                    // The serial is stored as a decimal; a value Convert.ToDecimal cannot parse
                    // throws, and the catch rethrows it because the disk is not null.
                    Decimal doubleSno = Convert.ToDecimal(header.ChipSerialNo);
                    // Save FirmwareVersion into Application Properties
                    Application.Current.Properties["FirmwareVersion"] = firmwareVersion;

                    // Save SerialNumber into Application Properties
                    Application.Current.Properties["SerialNumber"] = doubleSno;
                    _mainViewModel.DeviceName = disk.Volume;
                    _mainViewModel.ThirdMessage = "S_Connected";
                    _mainViewModel.FourthMessage = String.Empty;
                }
            }
            catch
            {
                // Exceptions are swallowed, with a disconnected message, only when the disk is
                // null; any failure with a real disk propagates.
                if (disk == null)
                {
                    MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "H_Error", "M_Device_Disconnected");
                }
                else
                    throw;
            }
        }

        /// <summary>
        /// Starts the same disk check used on arrival but with an empty drive name. The completion
        /// handler then drives InitiateDeviceUpdate.
        /// </summary>
        internal void InitializeConnectedDevice(bool hasNoConnectionErrorMessageShown)
        {
            LogUtility.Logger.Log("Running background worker");
            _hasNoConnectionErrorMessageShown = hasNoConnectionErrorMessageShown;
            backgroundWorker = new AbortableBackgroundWorker();
            backgroundWorker.DoWork += CheckIfThisDeviceIsQSPAsync;
            backgroundWorker.RunWorkerCompleted += CheckIfThisDeviceIsQSPAsync_RunWorkerCompleted;
            // The empty string is what CheckIfThisDeviceIsQSPAsync passes to
            // GetAvailableDisksStatic.
            backgroundWorker.RunWorkerAsync(string.Empty);
        }
    }
}
