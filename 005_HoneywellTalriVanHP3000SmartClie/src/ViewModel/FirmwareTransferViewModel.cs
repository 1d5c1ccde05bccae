/*
 * Copies the newest firmware package from the download centre's YC folder onto the connected
 * device's disk as Data\NGFirmware\YCSensor.bin, and does the whole transfer inside the
 * constructor. The constructor reads the device from the application property "HP3000Disk". It
 * goes ahead only when that disk holds Data\Properties\Properties.txt, creates the target folder
 * if needed, and streams the file across in 64 KB blocks. If no device is stored, it shows a
 * no-device message instead. A FileNotFoundException is logged and reported either as a missing
 * device or as a missing package.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using System.IO;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using Honeywell.TalriVan.HP3000SmartClient.DownloadCenter;
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// 模型類別
    /// </summary>
    public class FirmwareFile
    {
        /// <summary>
        /// 韌體檔名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 韌體檔案路徑
        /// </summary>
        public string Path { get; set; }
    }

    /// <summary>
    /// View model behind the firmware transfer view; once construction has finished, its only job
    /// is closing that view through OkCommand.
    /// </summary>
    public class FirmwareTransferViewModel : ViewModelBase
    {
        FirmwareTransferView _dataView;

        MainViewModel _mainViewModel;

        /// <summary>
        /// Backing list for FirmwareFiles; it starts as null because the constructor never fills
        /// it.
        /// </summary>
        private List<FirmwareFile> _firmwareFiles;

        #region Command

        RelayCommand _okCommand;

        /// <summary>
        /// The command is created on the first read and the same instance is returned afterwards.
        /// </summary>
        public RelayCommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                    _okCommand = new RelayCommand(OK_Click);
                return _okCommand;
            }
        }

        #endregion Command

        public List<FirmwareFile> FirmwareFiles
        {
            get => _firmwareFiles;
            set
            {
                // The reference check skips notification only when the same list instance is
                // assigned again; adding to or removing from the list raises nothing.
                if (value == _firmwareFiles) return;
                _firmwareFiles = value;
                RaisePropertyChanged("FirmwareFiles");
            }
        }

        /// <summary>
        /// 複製檔案 (使用 FileStream)
        /// </summary>
        /// <param name="sourceFileName">來源檔名</param>
        /// <param name="destination">複製的目標位置</param>
        private void _CopyUsingStream(string sourceFileName, string destination)
        {
            // FileInfo.Length throws FileNotFoundException for a missing source, which reaches the
            // constructor's catch before the destination is created.
            double fileLen = new FileInfo(sourceFileName).Length;
            int readed;
            // Each Read fills at most 65536 bytes and returns how many it read; 0 means end of
            // file. For example, a 150000-byte source takes three passes of 65536, 65536 and 18928
            // bytes.
            byte[] inBytes = new byte[65536];
            double currReaded = 0;
            // File.Create truncates an existing destination, so a YCSensor.bin already on the disk
            // is overwritten.
            using (FileStream outStream = File.Create(destination))
            using (BinaryReader reader = new BinaryReader(File.Open(sourceFileName, FileMode.Open, FileAccess.Read)))
            {
                while ((readed = reader.Read(inBytes, 0, 65536)) != 0)
                {
                    // A failed write throws to the caller, so a short copy is not taken as done.
                    outStream.Write(inBytes, 0, readed);
                    currReaded += readed;
                }
            }
        }

        public FirmwareTransferViewModel(MainViewModel mainViewModel, FirmwareTransferView dataView)
        {
            _dataView = dataView;
            try
            {
                // The update is fetched before the device check, so it is looked up even when no
                // device is connected.
                var update = DownloadManager.GetLatestUpdate(4);
                _mainViewModel = mainViewModel;

                if (Application.Current.Properties["HP3000Disk"] != null)
                {
                    var disk = (Application.Current.Properties["HP3000Disk"]) as UsbDisk;
                    var propertyFile = new FileInfo(string.Format("{0}\\Data\\Properties\\Properties.txt", disk.Name));
                    // Without the properties file, nothing is copied and no message is shown.
                    if (propertyFile.Exists)
                    {
                        if (!Directory.Exists(disk.Name + "\\Data\\NGFirmware"))
                        {
                            Directory.CreateDirectory(disk.Name + "\\Data\\NGFirmware");
                        }
                        // The source is the package in the download centre's YC folder.
                        var from = string.Format(@"{0}\YC\{1}", AppConstants.AppDataDownloadCenterLocation, update.FilePath);
                        // The destination name is fixed, whatever the package's own file name is.
                        var to = disk.Name + "\\Data\\NGFirmware\\YCSensor.bin";
                        _CopyUsingStream(from, to);
                    }
                }
                else
                {
                    // This call is not awaited, so the constructor returns while the message is
                    // still on screen.
                    MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "S_Info", "M_No_Device_Connected");
                }
            }
            catch (FileNotFoundException ex)
            {
                // A missing device is reported as such; with the device present the firmware
                // package itself is missing.
                if (!CheckDeviceUtility.CheckDeviceAvailable())
                {
                    MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "H_Error", "M_Device_Not_Found");
                    LogUtility.Logger.LogException(ex);
                }
                else
                {
                    MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "H_Error", "M_No_Rpository_Error");
                    LogUtility.Logger.LogException(ex);
                }
            }
        }
        private void OK_Click()
        {
            // The OK button only closes the view; the copy has already finished or failed by this
            // point.
            _dataView.Close();
        }
    }
}
