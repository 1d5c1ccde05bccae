/*
 * Lets the user pick an update package on this computer and start sending it to the connected
 * device disk. Browse fills FilePath through a file dialog. OK_Click then checks that path, the
 * disk kept in the application properties and the main view model's connection and update flags
 * before handing the file to FirmwareTransfer. The update flag lives on the main view model, so a
 * second start is refused while it is set.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using System;
    using System.IO;
    using System.Windows;
    using GalaSoft.MvvmLight.Command;
    using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
    using Honeywell.TalriVan.HP3000SmartClient.Utilities;
    using Honeywell.TalriVan.HP3000SmartClient.Views;

    /// <summary>
    /// Popup that sends an update package chosen on this computer (a .zip holding the firmware
    /// .bin and the database .dat) to the connected handheld. The transfer closes the popup when
    /// it ends.
    /// </summary>
    public class ManualFileTransferViewModel : PopupWindowViewModelBase
    {
        private string _filePath;
        private RelayCommand _browseCommand;
        private RelayCommand _transferCommand;

        public ManualFileTransferViewModel(MainViewModelBase mainViewModel, ManualFileTransferView window)
            : base(mainViewModel, window)
        {
        }

        public string FilePath { get { return _filePath; } set { Set(ref _filePath, value); } }

        public RelayCommand BrowseCommand
        {
            // Created on first read and cached, so the view keeps binding to the same command
            // instance.
            get { return _browseCommand ?? (_browseCommand = new RelayCommand(_Browse)); }
        }

        public RelayCommand TransferCommand
        {
            get { return _transferCommand ?? (_transferCommand = new RelayCommand(OK_Click)); }
        }

        private void _Browse()
        {
            Microsoft.Win32.OpenFileDialog browseFileDialogBox = new Microsoft.Win32.OpenFileDialog();
            browseFileDialogBox.DefaultExt = ".zip";
            browseFileDialogBox.Filter = "Update package (*.zip)|*.zip";
            // ShowDialog returns a nullable bool, and only an explicit true replaces the path, so
            // cancelling the dialog keeps the earlier choice.
            if (browseFileDialogBox.ShowDialog() == true)
            {
                FilePath = browseFileDialogBox.FileName;
            }
        }

        /// <summary>
        /// Checks the choice and the device, then starts the transfer of firmware and database;
        /// the version shown is the package name without its extension.
        /// </summary>
        public override void OK_Click()
        {
            // Read before the checks; it is null when nothing is stored under that key or the
            // stored object is not a UsbDisk.
            UsbDisk hp3000Disk = Application.Current.Properties["HP3000Disk"] as UsbDisk;
            if (string.IsNullOrEmpty(FilePath))
            {
                MessageBoxHelper.ShowLocalizedMessageAsync(_window, "H_Error", "M_No_File_Selected");
            }
            else if (hp3000Disk == null || !_mainViewModel.IsDeviceConnected)
            {
                MessageBoxHelper.ShowLocalizedMessageAsync(_window, "H_Error", "M_No_Device_Connected");
            }
            else if (FilePath.StartsWith(hp3000Disk.Name.Substring(0, 1) + ":", StringComparison.OrdinalIgnoreCase))
            {
                MessageBoxHelper.ShowLocalizedMessageAsync(_window, "H_Error", "M_File_Selected_For_Transfer_Is_From_Device");
            }
            else if (!File.Exists(FilePath) || !Path.GetExtension(FilePath).Equals(".zip", StringComparison.OrdinalIgnoreCase))
            {
                MessageBoxHelper.ShowLocalizedMessageAsync(_window, "H_Error", "M_Invalid_File_Selected_For_Transfer_Select_Valid");
            }
            else if (_mainViewModel.HasDeviceUpdateStarted)
            {
                MessageBoxHelper.ShowLocalizedMessageAsync(_window, "S_Info", "M_Update_Already_InProgress");
            }
            else
            {
                // Set before the asynchronous transfer starts, so a second OK while it runs falls
                // into the in-progress branch above.
                _mainViewModel.HasDeviceUpdateStarted = true;
                _mainViewModel.IsProgressVisible = true;
                FirmwareTransfer firmwareTransfer = new FirmwareTransfer(_mainViewModel);
                firmwareTransfer.DoFirmwareTransferAsync(hp3000Disk.Name, new FileInfo(FilePath),
                    Path.GetFileNameWithoutExtension(FilePath), true, true, _window);
            }
        }
    }
}
