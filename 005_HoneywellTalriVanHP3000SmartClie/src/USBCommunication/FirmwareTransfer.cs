/*
 * Copies firmware and firmware-database files from a ZIP package onto a mounted device drive, then
 * updates the device's properties header and ejects the volume so the device reboots. The work
 * runs on a background worker. DoFirmwareTransferAsync stores its arguments in fields and starts
 * the worker. The DoWork handler clears the device's Data\Firmware folder, extracts the ZIP to a
 * temporary folder and queues the matching .bin and .dat files. _CopyUsingStream then copies them
 * while updating the view model's progress. Failures are recorded in the shared _errorNumber
 * field, which the completion handler passes to DisplayMessages before closing the optional
 * calling window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;

using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Ionic.Zip;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    /// <summary>
    /// Firmware Transfer class
    /// </summary>
    public class FirmwareTransfer
    {
        #region [Private Declarations]

        /// <summary>
        /// View model that receives progress text, the percentage and the state flags. It is set
        /// once in the constructor and used from both the worker thread and the completion handler.
        /// </summary>
        MainViewModelBase _mainViewModel;
        /// <summary>
        /// A fresh worker is created for each transfer. _AbortUpdate stops it if it is still busy.
        /// </summary>
        AbortableBackgroundWorker doUpdateWorker;
        /// <summary>
        /// Outcome of the current run. The worker sets it, and DisplayMessages reads it to choose a
        /// message. NoError matches no case there, so a successful run shows no dialog from
        /// DisplayMessages.
        /// </summary>
        ErrorTypes _errorNumber;
        string _deviceDrive;
        string _versionNumnber;
        FileInfo _fileToTransfer;
        bool _isFirmwareUpdateNeeded;
        bool _isFirmwareDbUpdateNeeded;

        /// <summary>
        /// Win32 error codes compared with the low 16 bits of an exception's HRESULT, so that a
        /// full disk is told apart from every other write failure.
        /// </summary>
        const long ERROR_HANDLE_DISK_FULL = 0x27;
        const long ERROR_DISK_FULL = 0x70;

        /// <summary>
        /// Set only by the overload that takes a window. The completion handler closes it and
        /// clears it.
        /// </summary>
        MetroWindow _callingWindow;

        #endregion [Private Declarations]

        #region [Events]

        public event System.Action QSPUpdateCompleted;

        #endregion [Events]

        #region [Public Methods]

        /// <summary>
        /// Constructor
        /// </summary>
        public FirmwareTransfer(MainViewModelBase mainViewModel)
        {
            _mainViewModel = mainViewModel;
        }

        /// <summary>
        /// Does the firmware transfer
        /// </summary>
        /// <param name="deviceDrive">Device Drive Name</param>
        /// <param name="sourceFile">Source firmware filename</param>
        /// <param name="versionNumnber">Firmware Version</param>
        /// <param name="isFirmwareUpdateNeeded">Transfer of firmware required or not</param>
        /// <param name="isFirmwareDbUpdateNeeded">Transfer of firmware ethernet db required or not</param>
        public void DoFirmwareTransferAsync(string deviceDrive, FileInfo sourceFile, string versionNumnber, bool isFirmwareUpdateNeeded, bool isFirmwareDbUpdateNeeded, MetroWindow window)
        {
            // Stored before the worker starts so that the completion handler can close this window
            // when the transfer ends.
            _callingWindow = window;
            DoFirmwareTransferAsync(deviceDrive, sourceFile, versionNumnber, isFirmwareUpdateNeeded, isFirmwareDbUpdateNeeded);
        }

        /// <summary>
        /// Does the firmware transfer
        /// </summary>
        /// <param name="deviceDrive">Device Drive Name</param>
        /// <param name="sourceFile">Source firmware filename</param>
        /// <param name="versionNumnber">Firmware Version</param>
        /// <param name="isFirmwareUpdateNeeded">Transfer of firmware required or not</param>
        /// <param name="isFirmwareDbUpdateNeeded">Transfer of firmware ethernet db required or not</param>
        public void DoFirmwareTransferAsync(string deviceDrive, FileInfo sourceFile, string versionNumnber, bool isFirmwareUpdateNeeded, bool isFirmwareDbUpdateNeeded)
        {
            // The arguments are kept in fields because the DoWork handler receives nothing but
            // DoWorkEventArgs.
            _versionNumnber = versionNumnber;
            _isFirmwareUpdateNeeded = isFirmwareUpdateNeeded;
            _isFirmwareDbUpdateNeeded = isFirmwareDbUpdateNeeded;
            _fileToTransfer = sourceFile;
            _deviceDrive = deviceDrive;

            // All handlers are attached before RunWorkerAsync, so even a run that finishes quickly
            // reaches RunWorkerCompleted.
            doUpdateWorker = new AbortableBackgroundWorker();
            doUpdateWorker.DoWork += new DoWorkEventHandler(doUpdateWorker_DoWork);
            doUpdateWorker.WorkerReportsProgress = true;
            doUpdateWorker.ProgressChanged += new ProgressChangedEventHandler(doUpdateWorker_ProgressChanged);
            doUpdateWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(doUpdateWorker_RunWorkerCompleted);
            doUpdateWorker.RunWorkerAsync();
        }

        #endregion
        #region [Generic methods]

        /// <summary>
        /// Marshals the percentage to the UI thread through the dispatcher before setting
        /// ProgressValue. For example, 42 becomes "42%".
        /// </summary>
        void doUpdateWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _mainViewModel.ProgressValue = e.ProgressPercentage.ToString() + "%";
            }));
        }

        /// <summary>
        /// Returns the full path of a newly created folder with a random name under the user's temp
        /// path. Each call gives a different folder.
        /// </summary>
        string GetTemporaryDirectory()
        {
            string tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempDirectory);
            return tempDirectory;
        }

        #endregion

        #region [Update firmware to device]

        /// <summary>
        /// Occurs when firmware copy to device
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        void doUpdateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only FileNotFoundException is caught here. Any other exception ends DoWork and
            // reaches RunWorkerCompleted as e.Error, which is then reported as UnknownError.
            try
            {
                // The existing header is read first so that the UpdateType bits below are OR'd
                // onto its current value before it is written back.
                BPropertiesFileHeader updatedPropertiesFileHeader = PropertyFileHelper.ReadPropertyFileHeader(_deviceDrive);

                _errorNumber = ErrorTypes.NoError;

                // Every file in the device's Data\Firmware folder is deleted before the new files
                // are copied.
                if (_isFirmwareUpdateNeeded)
                {
                    var firmwareDirectory = new DirectoryInfo(_deviceDrive + "\\\\Data\\Firmware");
                    FileInfo[] filesOnDevice = firmwareDirectory.GetFiles();
                    foreach (FileInfo file in filesOnDevice)
                    {
                        //delete previous firmware file
                        file.Delete();
                    }
                }

                // A database-only update clears the same folder, so any firmware file already
                // there is deleted too. When both flags are set, this loop finds the folder
                // already empty.
                var firmwareDirectory1 = new DirectoryInfo(_deviceDrive + "\\\\Data\\Firmware");
                if (_isFirmwareDbUpdateNeeded)
                {
                    FileInfo[] filesOnDevice = firmwareDirectory1.GetFiles();
                    foreach (FileInfo file in filesOnDevice)
                    {
                        //delete previous firmware db file
                        file.Delete();
                    }
                }

                string fileToTransfer = _fileToTransfer.FullName;
                List<KeyValuePair<string, string>> updateFilesInfo = new List<KeyValuePair<string, string>>();
                _mainViewModel.ProgressMessage = LocalizationHelper.GetLocalizedString("S_Transferring_Firmware") + " " + _versionNumnber;
                // The ZIP stays open until the end of this block, which also covers the copy and
                // the header write.
                using (ZipFile zip = ZipFile.Read(fileToTransfer))
                {
                    string tempDirectory = GetTemporaryDirectory();
                    Directory.CreateDirectory(tempDirectory);
                    // Every entry is extracted, overwriting older copies, but only some become
                    // source/destination pairs. For example, with only the firmware flag set and a
                    // ZIP holding a.bin and b.dat, only a.bin is queued and only the NewFirmware
                    // bit is set.
                    foreach (ZipEntry fileInZip in zip)
                    {
                        fileInZip.Extract(tempDirectory, ExtractExistingFileAction.OverwriteSilently);
                        FileInfo fi = new FileInfo(tempDirectory + "\\" + fileInZip.FileName);
                        // The extension check ignores case, so ".BIN" also matches.
                        if (_isFirmwareUpdateNeeded && fi.Extension.Equals(".bin", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //for firmware udpate
                            _mainViewModel.IsDataExchanging = true;
                            string firmwareFileName = tempDirectory + "\\" + fileInZip.FileName;
                            string deviceFileFirmwareDir = _deviceDrive + "\\\\Data\\Firmware\\" + fileInZip.FileName;

                            updateFilesInfo.Add(new KeyValuePair<string, string>(firmwareFileName, deviceFileFirmwareDir));
                            // OR keeps any update bits the header already had, and the database
                            // bit may be added alongside this one.
                            updatedPropertiesFileHeader.UpdateType |= Convert.ToByte(DeviceUpdateTypes.NewFirmware);
                        }
                        if (_isFirmwareDbUpdateNeeded && fi.Extension.Equals(".dat", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //for ethernet db update
                            _mainViewModel.IsDataExchanging = true;
                            string firmwareDBFileName = tempDirectory + "\\" + fileInZip.FileName;
                            string deviceFileFirmwareDBDir = _deviceDrive + "\\\\Data\\Firmware\\" + fileInZip.FileName;

                            updateFilesInfo.Add(new KeyValuePair<string, string>(firmwareDBFileName, deviceFileFirmwareDBDir));
                            updatedPropertiesFileHeader.UpdateType |= Convert.ToByte(DeviceUpdateTypes.NewDatabase);
                        }
                    }

                    // 1% is shown before copying starts, so the bar moves even while the first
                    // chunk is written.
                    _mainViewModel.ProgressValue = "1%";
                    _errorNumber = ErrorTypes.NoError;

                    // Returns without throwing. Any failure is reported only through _errorNumber.
                    _CopyUsingStream(updateFilesInfo);
                    // The header is written and the device ejected only when every file copied
                    // without error. Otherwise the device keeps its old header and stays mounted.
                    if (_errorNumber == ErrorTypes.NoError)
                    {
                        _mainViewModel.ProgressMessage = LocalizationHelper.GetLocalizedString("S_Rebooting");
                        _mainViewModel.ProgressValue = "";
                        // The header must be written before the eject, because the volume is no
                        // longer reachable afterwards.
                        _WritePropertyFileHeader(updatedPropertiesFileHeader);
                        try
                        {
                            _mainViewModel.IsDataExchanging = false;
                            _mainViewModel.IsDeviceRebooting = true;

                            // Auto eject of device. It will start executing the firmware
                            Native.EjectVolume(Convert.ToChar(_deviceDrive.Substring(0, 1)));
                        }
                        catch (Exception ex)
                        {
                            // An eject failure is not fatal to the copy. The files and header are
                            // already written, and the status-bar notifications below are still
                            // sent.
                            LogUtility.Logger.Log("Auto eject of device failed", Common.LogFile.LogLevel.MessageBox);
                            LogUtility.Logger.LogException(ex);

                            _errorNumber = ErrorTypes.AutoEjectFailed;
                        }
                        // Both notifications are sent after every successful copy, whether or not
                        // the eject worked.
                        _mainViewModel.StatusBarNotificationService.SendNotification(LocalizationHelper.GetLocalizedString("S_Rebooting"), 4, false);
                        _mainViewModel.StatusBarNotificationService.SendNotification(LocalizationHelper.GetLocalizedString("S_Connected"), 3, false);
                    }
                }
            }
            catch (FileNotFoundException fse)
            {
                // A missing file is blamed on the device being unplugged only if the device can no
                // longer be found. Otherwise it is reported as an unknown error.
                LogUtility.Logger.LogException(fse);

                if (!CheckDeviceUtility.CheckDeviceAvailable())
                {
                    _errorNumber = ErrorTypes.DeviceDisconnected;
                }
                else
                {
                    _errorNumber = ErrorTypes.UnknownError;
                }
            }
        }

        /// <summary>
        /// Copies each source file to its destination in 64 KiB chunks, with progress based on the
        /// combined size of all files. For example, with files of 96 KiB and 32 KiB (128 KiB in
        /// total), the first chunk shows 50%. With no files the loops do nothing and no division
        /// happens.
        /// </summary>
        void _CopyUsingStream(List<KeyValuePair<string, string>> updateFiles)
        {
            double totalBlockSize = 0;

            for (int i = 0; i < updateFiles.Count; i++)
            {
                totalBlockSize += (new FileInfo(updateFiles[i].Key).Length);
            }
            int TIMING_BASE_BLOCK_SIZE = 65536;
            byte[] buffer = new byte[TIMING_BASE_BLOCK_SIZE];

            double runningBlockSize = 0;

            for (int i = 0; i < updateFiles.Count; i++)
            {
                // After the first failure, the remaining files are skipped without being opened.
                if (_errorNumber == ErrorTypes.NoError)
                {
                    FileStream outStream = null;
                    BinaryReader fileSource = null;
                    try
                    {
                        //update the file
                        outStream = System.IO.File.Create(updateFiles[i].Value);
                        fileSource = new BinaryReader(System.IO.File.Open(updateFiles[i].Key, FileMode.Open, FileAccess.Read));

                        int read;
                        while ((read = fileSource.Read(buffer, 0, TIMING_BASE_BLOCK_SIZE)) != 0)
                        {
                            try
                            {
                                // Progress is updated only after a chunk is written, so a failed
                                // write never counts toward the percentage.
                                outStream.Write(buffer, 0, read);

                                runningBlockSize += (double)read;
                                _mainViewModel.ProgressValue = Convert.ToInt32(((runningBlockSize / totalBlockSize)) * 100).ToString() + "%";
                            }
                            catch (Exception exc)
                            {
                                // The low word of an HRESULT built from a Win32 error is that
                                // error code. For example, 0x80070070 gives 0x70, which is
                                // classified as NoSpaceAvailable; any other code counts as a
                                // disconnect.
                                long HRresult = System.Runtime.InteropServices.Marshal.GetHRForException(exc) & 0xFFFF;

                                if (HRresult == ERROR_HANDLE_DISK_FULL || HRresult == ERROR_DISK_FULL)
                                {
                                    _errorNumber = ErrorTypes.NoSpaceAvailable;
                                }
                                else
                                    _errorNumber = ErrorTypes.DeviceDisconnected;

                                LogUtility.Logger.LogException(exc);
                                // Leaves only this file's read loop. The outer check then skips
                                // every later file.
                                break;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Failures while creating or opening the files are classified the same way
                        // as write failures.
                        long HRresult = System.Runtime.InteropServices.Marshal.GetHRForException(exc) & 0xFFFF;

                        if (HRresult == ERROR_HANDLE_DISK_FULL || HRresult == ERROR_DISK_FULL)
                        {
                            _errorNumber = ErrorTypes.NoSpaceAvailable;
                        }
                        else
                            _errorNumber = ErrorTypes.DeviceDisconnected;

                        LogUtility.Logger.LogException(exc);
                    }
                    finally
                    {
                        // Both streams are closed after every file, even when the copy failed, so
                        // no handle to the device stays open across the eject.
                        if (outStream != null)
                        {
                            if (outStream.SafeFileHandle != null)
                                outStream.SafeFileHandle.Close();

                            outStream.Close();
                            outStream.Dispose();
                        }

                        if (fileSource != null)
                        {
                            fileSource.Close();
                            fileSource.Dispose();
                        }
                    }
                }
            }
        }

        void _WritePropertyFileHeader(BPropertiesFileHeader bPropertiesFileHeader)
        {
            // FileMode.Open neither truncates nor creates the file, so the header overwrites the
            // start of the existing Properties.txt and the bytes after it stay in place.
            FileStream fileStream = new FileStream(_deviceDrive + "\\Data\\Properties\\Properties.txt", FileMode.Open);
            BinaryWriter binaryWriter = new BinaryWriter(fileStream);
            bPropertiesFileHeader.Write(binaryWriter);
            // Closing the writer also closes the underlying FileStream.
            binaryWriter.Close();
        }
        #endregion

        #region [Common Methods]

        /// <summary>
        /// Abort update
        /// </summary>
        void _AbortUpdate()
        {
            // The worker is stopped and disposed only while it is still running.
            if (doUpdateWorker != null && doUpdateWorker.IsBusy)
            {
                doUpdateWorker.Abort();
                doUpdateWorker.Dispose();
            }
        }

        /// <summary>
        /// Occurs when update completed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        void doUpdateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception the work did not catch is reported as an unknown error.
            if (e.Error != null)
            {
                // This replaces any code the worker had already set.
                LogUtility.Logger.LogException(e.Error);
                _errorNumber = ErrorTypes.UnknownError;
            }
            // The message is chosen from _errorNumber before the update flag is cleared and the
            // window is closed.
            DisplayMessages();

            // Cleared whatever the outcome, so a new update can be started.
            _mainViewModel.HasDeviceUpdateStarted = false;

            if (_callingWindow != null)
            {
                _callingWindow.Close();
                _callingWindow = null;
            }
        }

        void _closeOldMessagBox()
        {
        }

        /// <summary>
        /// Display the message as per the update status
        /// </summary>
        void DisplayMessages()
        {
            // NoError has no case, so a successful transfer changes none of these flags.
            switch (_errorNumber)
            {
                // The files are already on the device, so the tiles are enabled again to let the
                // user continue manually.
                case ErrorTypes.AutoEjectFailed:

                    MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "H_Error", "M_Eject_Failed");
                    _mainViewModel.IsDataExchanging = false;
                    _mainViewModel.IsProgressVisible = false;
                    _mainViewModel.IsManualTransferTileEnabled = true;
                    _mainViewModel.IsCheckDeviceUpdateTileEnabled = true;
                    break;               

                case ErrorTypes.DeviceDisconnected:
                    // Marks the device as disconnected and hides progress before the error dialog
                    // is shown.
                    _AbortUpdate();
                    _mainViewModel.IsDataExchanging = false;
                    _mainViewModel.IsDeviceConnected = false;
                    _mainViewModel.IsProgressVisible = false;

                    MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "H_Error", "M_Device_Disconnected");
                    break;

                case ErrorTypes.UnknownError:
                    // Only the data-exchange flag is cleared here. Progress visibility and the
                    // tiles keep their state.
                    _mainViewModel.IsDataExchanging = false;
                    MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "H_Error", "M_Unknown_Error_UpgradingDevice");
                    break;

                case ErrorTypes.NoSpaceAvailable:
                    _mainViewModel.IsDataExchanging = false;
                    _mainViewModel.IsProgressVisible = false;
                    // Clears the percentage and re-enables the tiles so the user can free space
                    // and try again.
                    _mainViewModel.ProgressValue = string.Empty;
                    _mainViewModel.IsManualTransferTileEnabled = true;
                    _mainViewModel.IsCheckDeviceUpdateTileEnabled = true;
                    MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "H_Error", "M_No_Space_On_Device");
                    break;
            }
        }

        #endregion
    }
}
