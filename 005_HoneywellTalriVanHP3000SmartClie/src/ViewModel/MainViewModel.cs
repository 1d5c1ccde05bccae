namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Honeywell.TalriVan.HP3000SmartClient.Controls;
    using Honeywell.TalriVan.HP3000SmartClient.Model;
    using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
    using Honeywell.TalriVan.HP3000SmartClient.Utilities;
    using Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView;

    /// <summary>
    /// View model of the admin and developer shell: the home, admin, configuration and project
    /// editor tabs, the selected tab and its action bar.
    /// </summary>
    public class MainViewModel : MainViewModelBase
    {
        private TabViewModelBase _selectedTabViewModel;
        private AdminViewModel _adminViewModel;
        private ConfigViewModel _configViewModel;
        private ProjectEditorViewModel _projectEditorViewModel;
        private MemoryMapConfigViewModel _memoryMapConfigViewModel;
        private MemoryMapOffsetViewModel _memoryMapOffsetViewModel;
        private BinaryDBParcerViewModel _binaryDBParcerViewModel;
        private QSPDeviceSyncManager _qspDeviceSyncManager;

        public MainViewModel()
        {
            if (CurrentUser == null)
                UserUtility.InitializeUser();
            // Loads the OEMs, their products and each product's parameters the tabs read.
            DatabaseCache.Initialize();
            BuildingViewModel = new BuildingViewModel(this, "Building", Guid.NewGuid());
            StatusBarViewModel = new StatusBarViewModel(this);
            HomeViewModel = new HomeViewModel(this);
            SelectedTabViewModel = HomeViewModel;
            // Detects the handheld as the end-user window does, one already attached and one plugged
            // in later, so the firmware transfer finds it.
            _qspDeviceSyncManager = new QSPDeviceSyncManager(this);
            _qspDeviceSyncManager.InitializeConnectedDevice(false);
        }

        public HomeViewModel HomeViewModel { get; private set; }

        public StatusBarViewModel StatusBarViewModel { get; private set; }

        /// <summary>
        /// The other tabs are created when first opened.
        /// </summary>
        public AdminViewModel AdminViewModel
        {
            get { return _adminViewModel ?? (_adminViewModel = new AdminViewModel(this)); }
        }

        public ConfigViewModel ConfigViewModel
        {
            get { return _configViewModel ?? (_configViewModel = new ConfigViewModel(this)); }
        }

        public ProjectEditorViewModel ProjectEditorViewModel
        {
            get { return _projectEditorViewModel ?? (_projectEditorViewModel = new ProjectEditorViewModel(this)); }
        }

        /// <summary>
        /// The memory map and binary database tools, each made once when first opened.
        /// </summary>
        public MemoryMapConfigViewModel MemoryMapConfigViewModel
        {
            get { return _memoryMapConfigViewModel ?? (_memoryMapConfigViewModel = new MemoryMapConfigViewModel(this)); }
        }

        public MemoryMapOffsetViewModel MemoryMapOffsetViewModel
        {
            get { return _memoryMapOffsetViewModel ?? (_memoryMapOffsetViewModel = new MemoryMapOffsetViewModel(this)); }
        }

        public BinaryDBParcerViewModel BinaryDBParcerViewModel
        {
            get { return _binaryDBParcerViewModel ?? (_binaryDBParcerViewModel = new BinaryDBParcerViewModel(this)); }
        }

        public TabViewModelBase SelectedTabViewModel
        {
            get { return _selectedTabViewModel; }
            set
            {
                if (_selectedTabViewModel == value) return;
                _selectedTabViewModel = value;
                RaisePropertyChanged("SelectedTabViewModel");
                RaiseActionsChanged();
            }
        }

        /// <summary>
        /// The action bar: the selected tab's actions, or inside the admin tab those of its
        /// selected editor.
        /// </summary>
        public ObservableCollection<ActionItem> ActionItems
        {
            get
            {
                AdminViewModel admin = _selectedTabViewModel as AdminViewModel;
                if (admin != null && admin.SelectedTabViewModel != null)
                    return admin.SelectedTabViewModel.ActionItems;
                return _selectedTabViewModel == null ? null : _selectedTabViewModel.ActionItems;
            }
        }

        public IEnumerable<OEMProductDetail> OEMProductList
        {
            get { return DatabaseCache.OEMProductList; }
        }

        public IEnumerable<ParameterTypeOptionDetail> ParameterTypeOptionList
        {
            get { return DatabaseCache.ParameterTypeOptionList; }
        }

        public Guid UserId
        {
            get
            {
                if (CurrentUser == null)
                    UserUtility.InitializeUser();
                // The user's id is the Windows name; the services take a Guid made from it.
                using (var md5 = System.Security.Cryptography.MD5.Create())
                    return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(CurrentUser.Id)));
            }
        }

        public void RaiseActionsChanged()
        {
            RaisePropertyChanged("ActionItems");
        }
    }
}
