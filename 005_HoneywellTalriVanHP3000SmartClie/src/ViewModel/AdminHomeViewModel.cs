/*
 * Drives the admin home tab. It offers lazily built navigation commands that open editor tabs
 * inside the owning AdminViewModel, and it offers actions that build the binary parameter
 * database. Each navigation method adds its editor to the admin tab list if absent and then
 * selects it there, so it depends on the _adminViewModel reference that only the two-argument
 * constructor sets. Both database actions first refresh OEM/product/group parameters through
 * ParameterService. Publishing then records a new DB version and uploads a temp file. The local
 * save instead reuses the latest version, writes into the CopyToSDcard folder beside the assembly,
 * and starts an executable from that folder.
 */
using System;
using System.Data.Entity;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using System.Windows;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using Honeywell.TalriVan.HP3000SmartClient.DownloadCenter;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class AdminHomeViewModel : TabViewModelBase
    {

        #region Fields

        private AdminViewModel _adminViewModel;
        private RelayCommand _goToMenusCommand;
        private RelayCommand _goToOEMCommand;
        private RelayCommand _goToProductCommand;
        private RelayCommand _goToParameterCommand;
        private RelayCommand _goToParameterTypeCommand;
        private RelayCommand _goToOptionCommand;
        private RelayCommand _goToGroupCommand;
        private RelayCommand _goToMessageCommand;
        private RelayCommand _goToMMConfigCommand;
        private RelayCommand _goToSetParameterDefaultCommand;
        private RelayCommand _generateBinaryDatabaseCommand;
        private RelayCommand _goToOEMProductGroupParameterCommand;
        private RelayCommand _uploadFirmwareCommand;

        private RelayCommand _saveBinaryDatabaseCommand;
        private Visibility _isUserInPublisherRole;
        #endregion Fields
        #region Properties

        # region Commands

        /// <summary>
        /// Each command is created on first access through ?? and cached in its field, so repeated
        /// bindings get the same RelayCommand instance.
        /// </summary>
        public RelayCommand GoToMenusCommand
        {
            get
            {
                return _goToMenusCommand ?? (_goToMenusCommand = new RelayCommand(GoToMenu));
            }
        }

        public RelayCommand UploadFirmwareCommand
        {
            get
            {
                return _uploadFirmwareCommand ?? (_uploadFirmwareCommand = new RelayCommand(UploadFirmware));
            }
        }
        
        public RelayCommand GoToOEMCommand
        {
            get
            {
                return _goToOEMCommand ?? (_goToOEMCommand = new RelayCommand(GoToOEM));
            }
        }

        public RelayCommand GoToMessageCommand
        {
            get
            {
                return _goToMessageCommand ?? (_goToMessageCommand = new RelayCommand(GoToMessage));
            }
        }

        public RelayCommand GoToProductCommand
        {
            get
            {
                return _goToProductCommand ?? (_goToProductCommand = new RelayCommand(GoToProduct));
            }
        }

        public RelayCommand GoToGroupCommand
        {
            get
            {
                return _goToGroupCommand ?? (_goToGroupCommand = new RelayCommand(GoToGroup));
            }
        }

        public RelayCommand GoToParameterCommand
        {
            get
            {
                return _goToParameterCommand ?? (_goToParameterCommand = new RelayCommand(GoToParameter));
            }
        }

        public RelayCommand GoToParameterTypeCommand
        {
            get
            {
                return _goToParameterTypeCommand ?? (_goToParameterTypeCommand = new RelayCommand(GoToParameterType));
            }
        }

        public RelayCommand GoToOptionCommand
        {
            get
            {
                return _goToOptionCommand ?? (_goToOptionCommand = new RelayCommand(GoToOption));
            }
        }

        public RelayCommand SaveBinaryDatabaseCommand
        {
            get
            {
                return _saveBinaryDatabaseCommand ?? (_saveBinaryDatabaseCommand = new RelayCommand(On_SaveBinaryDatabaseCommand));
            }
        }

        public RelayCommand GenerateBinaryDatabaseCommand
        {
            get
            {
                return _generateBinaryDatabaseCommand ?? (_generateBinaryDatabaseCommand = new RelayCommand(On_GenerateBinaryDatabaseCommand));
            }
        }
        public RelayCommand GoToSetParameterDefaultCommand
        {
            get
            {
                return _goToSetParameterDefaultCommand ?? (_goToSetParameterDefaultCommand = new RelayCommand(GoToSetParameterDefault));
            }
        }
        public RelayCommand GoToMMConfigCommand
        {
            get
            {
                return _goToMMConfigCommand ?? (_goToMMConfigCommand = new RelayCommand(GoToMMConfig));
            }
        }
        public RelayCommand GoToOEMProductGroupParameterCommand
        {
            get
            {
                return _goToOEMProductGroupParameterCommand ?? (_goToOEMProductGroupParameterCommand = new RelayCommand(GoToOemProductGroupParameterSettings));
            }
        }

        /// <summary>
        /// Recomputed from the "CurrentUser" application property on every read. Users outside the
        /// Publisher role get Hidden, which in WPF keeps the element's layout space, unlike
        /// Collapsed.
        /// </summary>
        public Visibility IsUserInPublisherRole
        {
            get
            {
                User user = Application.Current.Properties["CurrentUser"] as User;
                if (user.IsUserInRole(UserRoles.Publisher))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        #endregion

        #endregion Properties

        #region Constructor
        /// <summary>
        /// Passes a null main view model and leaves _adminViewModel unset, so the navigation and
        /// database methods need an instance made with the two-argument constructor.
        /// </summary>
        public AdminHomeViewModel()
            : base(null)
        {
          
        }

        public AdminHomeViewModel(MainViewModel mainViewModel, AdminViewModel adminViewModel)
            : base(mainViewModel)
        {
            Header = "h_ome";
            _adminViewModel = adminViewModel;
            // Empties the inherited action items so the home tab starts with none.
            ActionItems.Clear();
        }
        
        #endregion Constructor

        #region Methods
        
        /// <summary>
        /// The order matters. Parameters are refreshed first so the file reflects current data. A
        /// new DB version row is then recorded with the current user as creator, and its result is
        /// embedded in the generated file and passed to the upload. The file is generated under a
        /// GUID temp name so repeated runs cannot collide, then uploaded under the fixed name
        /// HP3000DB.dat. The info message is started asynchronously and not awaited.
        /// </summary>
        public void On_GenerateBinaryDatabaseCommand()
        {
            new ParameterService().RefreshOEMProductGroupParameters();
            IDBVersionService dbVersionService = new DBVersionService();
            var version = dbVersionService.AddDBVersion(new DBVersion { Name = "HP3000DB", 
                                                                        CreatedBy = this.MainViewModel.CurrentUser.Id });
            HP3000BinaryDatabaseV2 prDB = new HP3000BinaryDatabaseV2();
            // Path.GetTempPath already ends with a separator, so this yields a path such as
            // "...\Temp\<guid>.dat".
            var filePath = Path.GetTempPath() + Guid.NewGuid() + ".dat";
            prDB.GenerateBinaryDatabase(filePath, version);
            string fileName = "HP3000DB.dat";
            // The file is reopened for reading and the open stream is handed to UploadManager
            // together with the same version object used in the file.
            UploadManager.Upload(fileName, fileName, 3, MainViewModel.CurrentUser.Id, version, File.OpenRead(filePath));
            MessageBoxHelper.ShowLocalizedMessageAsync(this.MainViewModel.Window, "S_Info", "M_Binary_DB_Pub_Success");
        }

        /// <summary>
        /// Copies the stream in 1024-byte chunks until Read returns 0, which signals end of stream.
        /// File.Create creates the file or truncates an existing one in the temp folder named by
        /// fileName. The method then closes the input stream and returns the written path.
        /// </summary>
        private string _DownloadFile(Stream stream, string fileName,double size)
        {
            int bytesRead;
            byte[] buffer = new byte[1024];

            double TotalbytesRead = 0;
            string FilePath = Path.GetTempPath () + "\\" + fileName;
            using (var ResumeFile = File.Create(FilePath))
            {
                while ((bytesRead = stream.Read(buffer, 0, 1024)) != 0)
                {
                    ResumeFile.Write(buffer, 0, bytesRead);
                }
            }
            stream.Close();
            return FilePath;
            
        }

        /// <summary>
        /// Opens the firmware upload dialog modally, owned by the main window. ShowDialog blocks
        /// this command until the dialog closes.
        /// </summary>
        private void UploadFirmware()
        {
            UploadFirmwareView uploadFirmwareView = new UploadFirmwareView();
            UploadFirmwareViewModel uploadFirmwareViewModel = new UploadFirmwareViewModel(this.MainViewModel, uploadFirmwareView);
            uploadFirmwareView.DataContext = uploadFirmwareViewModel;
            uploadFirmwareView.Owner = (Window)this.MainViewModel.Window;
            uploadFirmwareView.ShowDialog();
        }

        /// <summary>
        /// Generate Binary Database
        /// </summary>
        public void On_SaveBinaryDatabaseCommand()
        {

            // Unlike publishing, this path creates no new version. It stamps the file with the
            // latest recorded DB version, overwrites CopyToSDcard\HP3000DB.dat next to the running
            // assembly, and then starts HP3000_win.exe from the same folder, maximized, without
            // waiting for it to exit.
            string assemblyDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string fileUSB = assemblyDirectory + "\\CopyToSDcard\\HP3000DB.dat";
            new ParameterService().RefreshOEMProductGroupParameters();
            HP3000BinaryDatabaseV2 prDB = new HP3000BinaryDatabaseV2();
            IDBVersionService dbVersionService = new DBVersionService();
            prDB.GenerateBinaryDatabase(fileUSB, dbVersionService.GetLatestDBVersion().ToString());
            Process m_process = new Process();
            ProcessStartInfo m_processStartInfo = new ProcessStartInfo();
            m_processStartInfo.WindowStyle = ProcessWindowStyle.Maximized;
            m_processStartInfo.FileName = assemblyDirectory + "\\HP3000_win.exe";
            m_process.StartInfo = m_processStartInfo;
            m_process.Start();
        }

        public void On_LaunchEmulatorCommand()
        {

        }

        public void CheckForUpdate()
        {
            
        }
        /// <summary>
        /// The Contains check compares references, so a second click finds the cached editor and
        /// only reselects it instead of adding a duplicate tab. Selection goes through
        /// AdminViewModel.SelectedTabViewModel, which raises its change notification and refreshes
        /// the main view model's actions.
        /// </summary>
        private void GoToOEM()
        {
            if (!_adminViewModel.AdminTabViewModelList.Contains(_adminViewModel.OEMViewModel)) _adminViewModel.AdminTabViewModelList.Add(_adminViewModel.OEMViewModel);
            _adminViewModel.SelectedTabViewModel = _adminViewModel.OEMViewModel;
        }

        private void GoToMessage()
        {
            if (!_adminViewModel.AdminTabViewModelList.Contains(_adminViewModel.MessageViewModel)) _adminViewModel.AdminTabViewModelList.Add(_adminViewModel.MessageViewModel);
            _adminViewModel.SelectedTabViewModel = _adminViewModel.MessageViewModel;
        }

        private void GoToProduct()
        {
            if (!_adminViewModel.AdminTabViewModelList.Contains(_adminViewModel.ProductViewModel)) _adminViewModel.AdminTabViewModelList.Add(_adminViewModel.ProductViewModel);
            _adminViewModel.SelectedTabViewModel = _adminViewModel.ProductViewModel;
        }

        private void GoToParameter()
        {
            if (!_adminViewModel.AdminTabViewModelList.Contains(_adminViewModel.ParameterViewModel)) _adminViewModel.AdminTabViewModelList.Add(_adminViewModel.ParameterViewModel);
            _adminViewModel.SelectedTabViewModel = _adminViewModel.ParameterViewModel;
        }

        private void GoToGroup()
        {
            if (!_adminViewModel.AdminTabViewModelList.Contains(_adminViewModel.GroupViewModel)) _adminViewModel.AdminTabViewModelList.Add(_adminViewModel.GroupViewModel);
            _adminViewModel.SelectedTabViewModel = _adminViewModel.GroupViewModel;
        }
        private void GoToParameterType()
        {
            if (!_adminViewModel.AdminTabViewModelList.Contains(_adminViewModel.ParameterTypeViewModel)) _adminViewModel.AdminTabViewModelList.Add(_adminViewModel.ParameterTypeViewModel);
            _adminViewModel.SelectedTabViewModel = _adminViewModel.ParameterTypeViewModel;
        }

        private void GoToOption()
        {
            if (!_adminViewModel.AdminTabViewModelList.Contains(_adminViewModel.OptionViewModel)) _adminViewModel.AdminTabViewModelList.Add(_adminViewModel.OptionViewModel);
            _adminViewModel.SelectedTabViewModel = _adminViewModel.OptionViewModel;
        }

        private void GoToMenu()
        {
            if (!_adminViewModel.AdminTabViewModelList.Contains(_adminViewModel.MenuViewModel)) _adminViewModel.AdminTabViewModelList.Add(_adminViewModel.MenuViewModel);
            _adminViewModel.SelectedTabViewModel = _adminViewModel.MenuViewModel;
        }
        /// <summary>
        /// The memory-map editor comes from the main view model, not from AdminViewModel, so the
        /// admin tab shows that shared instance.
        /// </summary>
        private void GoToMMConfig()
        {
            if (!_adminViewModel.AdminTabViewModelList.Contains(this.MainViewModel.MemoryMapConfigViewModel)) _adminViewModel.AdminTabViewModelList.Add(this.MainViewModel.MemoryMapConfigViewModel);
            _adminViewModel.SelectedTabViewModel = this.MainViewModel.MemoryMapConfigViewModel;
        }
        private void GoToSetParameterDefault()
        {
            if (!_adminViewModel.AdminTabViewModelList.Contains(_adminViewModel.ParameterLevelSettingsViewModel)) _adminViewModel.AdminTabViewModelList.Add(_adminViewModel.ParameterLevelSettingsViewModel);
            _adminViewModel.SelectedTabViewModel = _adminViewModel.ParameterLevelSettingsViewModel;
        }
        private void GoToOemProductGroupParameterSettings()
        {

            if (!_adminViewModel.AdminTabViewModelList.Contains(_adminViewModel.OEMGroupProductParameterConfigurationViewModel)) _adminViewModel.AdminTabViewModelList.Add(_adminViewModel.OEMGroupProductParameterConfigurationViewModel);
            _adminViewModel.SelectedTabViewModel = _adminViewModel.OEMGroupProductParameterConfigurationViewModel;
        }
        #endregion Methods

        /// <summary>
        /// The base-class editing hooks are overridden with empty bodies, so Add, Edit, Delete and
        /// Save do nothing on the home tab.
        /// </summary>
        public override void AddNew()
        {
        }

        public override void EditSelected()
        {
        }

        public override void DeleteSelected()
        {
        }

        public override void Save()
        {
        }
    }
}
