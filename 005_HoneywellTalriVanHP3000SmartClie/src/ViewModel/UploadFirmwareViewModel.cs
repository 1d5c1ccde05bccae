namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using System.Collections.Generic;
    using System.IO;
    using GalaSoft.MvvmLight.Command;
    using Honeywell.TalriVan.HP3000SmartClient.DownloadCenter;
    using Honeywell.TalriVan.HP3000SmartClient.Utilities;
    using Honeywell.TalriVan.HP3000SmartClient.Views;

    /// <summary>
    /// Popup that publishes a firmware package to the update service: a handheld update package
    /// (update type 2001) or a YC sensor firmware (update type 4), with its version number.
    /// </summary>
    public class UploadFirmwareViewModel : PopupWindowViewModelBase
    {
        private string _filePath;
        private string _versionNumber;
        private string _description;
        private KeyValuePair<int, string> _selectedUpdateType;
        private RelayCommand _browseCommand;

        public UploadFirmwareViewModel(MainViewModel mainViewModel, UploadFirmwareView window)
            : base(mainViewModel, window)
        {
            UpdateTypeList = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>((int)Handhelds.Handheld, "Handheld firmware"),
                new KeyValuePair<int, string>(4, "YC sensor firmware")
            };
            _selectedUpdateType = UpdateTypeList[0];
        }

        public List<KeyValuePair<int, string>> UpdateTypeList { get; private set; }

        public KeyValuePair<int, string> SelectedUpdateType { get { return _selectedUpdateType; } set { Set(ref _selectedUpdateType, value); } }
        public string FilePath { get { return _filePath; } set { Set(ref _filePath, value); } }
        public string VersionNumber { get { return _versionNumber; } set { Set(ref _versionNumber, value); } }
        public string Description { get { return _description; } set { Set(ref _description, value); } }

        public RelayCommand BrowseCommand
        {
            get { return _browseCommand ?? (_browseCommand = new RelayCommand(_Browse)); }
        }

        private void _Browse()
        {
            Microsoft.Win32.OpenFileDialog browseFileDialogBox = new Microsoft.Win32.OpenFileDialog();
            browseFileDialogBox.Filter = "Firmware package (*.zip;*.bin)|*.zip;*.bin";
            if (browseFileDialogBox.ShowDialog() == true)
            {
                FilePath = browseFileDialogBox.FileName;
            }
        }

        /// <summary>
        /// Uploads the chosen file under its own name and closes the popup.
        /// </summary>
        public override void OK_Click()
        {
            if (string.IsNullOrEmpty(FilePath))
            {
                MessageBoxHelper.ShowLocalizedMessageAsync(_window, "H_Error", "M_No_File_Selected");
                return;
            }
            if (!File.Exists(FilePath))
            {
                MessageBoxHelper.ShowLocalizedMessageAsync(_window, "H_Error", "M_Invalid_File_Selected_For_Transfer_Select_Valid");
                return;
            }
            string fileName = Path.GetFileName(FilePath);
            UploadManager.Upload(fileName, string.IsNullOrEmpty(Description) ? fileName : Description, SelectedUpdateType.Key,
                _mainViewModel.CurrentUser.Id, VersionNumber, File.OpenRead(FilePath));
            MessageBoxHelper.ShowLocalizedMessageAsync(_window, "S_Info", "M_File_Upload_Sucess");
            _window.Close();
        }
    }
}
