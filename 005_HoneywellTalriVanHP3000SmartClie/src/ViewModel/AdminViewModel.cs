/*
 * Acts as the admin area tab and owns the observable list of open admin tabs plus the selected
 * one; the list starts with the home tab selected. Editor view models are built lazily on first
 * access and cached, and navigation relies on this: the Contains checks compare references, so a
 * cached editor is found and reused instead of added twice. Its own GoTo methods add the editor to
 * this list but set the main view model's selection. AdminHomeViewModel's navigation sets this
 * class's SelectedTabViewModel, which notifies bindings and asks the main view model to raise its
 * actions-changed notification.
 */
using System;
using System.Data.Entity;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using System.Windows;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using System.Collections.ObjectModel;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class AdminViewModel : TabViewModelBase
    {

        #region Fields

        /// <summary>
        /// Created only by the two-argument constructor and exposed without a setter, so the
        /// collection instance stays the same and bindings keep seeing it; it is null after the
        /// parameterless constructor.
        /// </summary>
        private ObservableCollection<TabViewModelBase> _adminTabViewModelList;
        private TabViewModelBase _selectedTabViewModel;
        private RelayCommand _goToMenusCommand;
        private RelayCommand _goToOEMCommand;
        private RelayCommand _goToProductCommand;
        private RelayCommand _goToParameterCommand;
        private RelayCommand _goToParameterTypeCommand;
        private RelayCommand _goToOptionCommand;
        private RelayCommand _goToGroupCommand;
        private RelayCommand _generateBinaryDatabaseCommand;
        private OEMViewModel _oemViewModel;
        private ProductViewModel _productViewModel;
        private GroupViewModel _groupViewModel;
        private ParameterViewModel _parameterViewModel;
        private ParameterTypeViewModel _parameterTypeViewModel;
        private OptionViewModel _optionViewModel;
        private MenuViewModel _menuViewModel;
        private ParameterLevelSettingsViewModel _parameterLevelSettingsViewModel;
        private OEMProductAliasViewModel _oemProductAliasViewModel;
        private OEMGroupProductParameterConfigurationViewModel _oemGroupProductParameterConfigurationViewModel;




        #endregion Fields
        #region Properties

        # region Commands

        public RelayCommand GoToMenusCommand
        {
            get
            {
                return _goToMenusCommand ?? (_goToMenusCommand = new RelayCommand(GoToMenu));
            }
        }

        public RelayCommand GoToOEMCommand
        {
            get
            {
                return _goToOEMCommand ?? (_goToOEMCommand = new RelayCommand(GoToOEM));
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

        public RelayCommand GenerateBinaryDatabaseCommand
        {
            get
            {
                return _generateBinaryDatabaseCommand ?? (_generateBinaryDatabaseCommand = new RelayCommand(On_GenerateBinaryDatabaseCommand));
            }
        }

        #endregion

        public ObservableCollection<TabViewModelBase> AdminTabViewModelList
        {
            get { return _adminTabViewModelList; }
        }

        public TabViewModelBase SelectedTabViewModel
        {
            get
            {
                return _selectedTabViewModel;
            }
            set
            {
                // Reselecting the current tab returns early, so no property notification or
                // actions refresh fires.
                if (_selectedTabViewModel == value) return;
                _selectedTabViewModel = value;
                RaisePropertyChanged("SelectedTabViewModel");
                // After the admin-level change is announced, the main view model is asked to raise
                // its actions-changed notification for the new selection.
                this.MainViewModel.RaiseActionsChanged();
            }
        }

        /// <summary>
        /// Unlike the other editors, this one is not created lazily; the constructor assigns it.
        /// </summary>
        public MessageViewModel MessageViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned by the constructor; it becomes the first tab and the initial selection, and it
        /// receives this instance as its owner for navigation.
        /// </summary>
        public AdminHomeViewModel AdminHomeViewModel
        {
            get;
            set;
        }


        /// <summary>
        /// The first read constructs the editor with the current MainViewModel and caches it. Every
        /// later read returns the same object, which keeps its state when its tab is reopened.
        /// </summary>
        public OEMViewModel OEMViewModel
        {
            get
            {
                return _oemViewModel ?? (_oemViewModel = new OEMViewModel(this.MainViewModel));
            }
        }

        public ProductViewModel ProductViewModel
        {
            get
            {
                return _productViewModel ?? (_productViewModel = new ProductViewModel(this.MainViewModel));
            }
        }

        public GroupViewModel GroupViewModel
        {
            get
            {
                return _groupViewModel ?? (_groupViewModel = new GroupViewModel(this.MainViewModel));
            }
        }

        public ParameterViewModel ParameterViewModel
        {
            get
            {
                return _parameterViewModel ?? (_parameterViewModel = new ParameterViewModel(this.MainViewModel));
            }
        }
        public ParameterTypeViewModel ParameterTypeViewModel
        {
            get
            {
                return _parameterTypeViewModel ?? (_parameterTypeViewModel = new ParameterTypeViewModel(this.MainViewModel));
            }
        }

        public OptionViewModel OptionViewModel
        {
            get
            {
                return _optionViewModel ?? (_optionViewModel = new OptionViewModel(this.MainViewModel));
            }
        }
        public MenuViewModel MenuViewModel
        {
            get
            {
                return _menuViewModel ?? (_menuViewModel = new MenuViewModel(this.MainViewModel));
            }
        }
        public ParameterLevelSettingsViewModel ParameterLevelSettingsViewModel
        {
            get
            {
                return _parameterLevelSettingsViewModel ?? (_parameterLevelSettingsViewModel = new ParameterLevelSettingsViewModel(this.MainViewModel));
            }
        }
        public OEMProductAliasViewModel OEMProductAliasViewModel
        {
            get
            {
                return _oemProductAliasViewModel ?? (_oemProductAliasViewModel = new OEMProductAliasViewModel(this.MainViewModel));
            }
        }
        public OEMGroupProductParameterConfigurationViewModel OEMGroupProductParameterConfigurationViewModel
        {
            get
            {
                return _oemGroupProductParameterConfigurationViewModel ?? (_oemGroupProductParameterConfigurationViewModel = new OEMGroupProductParameterConfigurationViewModel(this.MainViewModel));
            }
        }





        #endregion Properties

        #region Constructor
        /// <summary>
        /// Passes a null main view model and creates neither the tab list nor the home tab, so
        /// list-based members need the other constructor.
        /// </summary>
        public AdminViewModel()
            : base(null)
        {
          
        }

        public AdminViewModel(MainViewModel mainViewModel)
            : base(mainViewModel)
        {
            Header = "_admin";
            ActionItems.Clear();
            // The home tab is created before the list and then added, and it is selected last. The
            // first selection notification therefore fires with the home tab already in the list
            // and MainViewModel already set by the base constructor.
            this.AdminHomeViewModel = new AdminHomeViewModel(mainViewModel, this);
            this.MessageViewModel = new MessageViewModel(mainViewModel);
            _adminTabViewModelList = new ObservableCollection<TabViewModelBase>();
            _adminTabViewModelList.Add(this.AdminHomeViewModel);
            SelectedTabViewModel = AdminHomeViewModel;
        }


        #endregion Constructor

        #region Methods
        
        public void On_GenerateBinaryDatabaseCommand()
        {
        }

        public void CheckForUpdate()
        {
            
        }
        /// <summary>
        /// Adds the editor to this admin list if absent, but selects it on the main view model, not
        /// through this class's SelectedTabViewModel. Example: the first call adds OEMViewModel
        /// here and makes it the main selection, and later calls only reselect it.
        /// </summary>
        private void GoToOEM()
        {
            if (!_adminTabViewModelList.Contains(this.OEMViewModel)) _adminTabViewModelList.Add(this.OEMViewModel);
            this.MainViewModel.SelectedTabViewModel = this.OEMViewModel;
        }

        private void GoToProduct()
        {
            if (!_adminTabViewModelList.Contains(this.ProductViewModel)) _adminTabViewModelList.Add(this.ProductViewModel);
            this.MainViewModel.SelectedTabViewModel = this.ProductViewModel;
        }

        private void GoToParameter()
        {
            if (!_adminTabViewModelList.Contains(this.ParameterViewModel)) _adminTabViewModelList.Add(this.ParameterViewModel);
            this.MainViewModel.SelectedTabViewModel = this.ParameterViewModel;
        }

        private void GoToGroup()
        {
            if (!_adminTabViewModelList.Contains(this.GroupViewModel)) _adminTabViewModelList.Add(this.GroupViewModel);
            this.MainViewModel.SelectedTabViewModel = this.GroupViewModel;
        }
        private void GoToParameterType()
        {
            if (!_adminTabViewModelList.Contains(this.ParameterTypeViewModel)) _adminTabViewModelList.Add(this.ParameterTypeViewModel);
            this.MainViewModel.SelectedTabViewModel = this.ParameterTypeViewModel;
        }

        private void GoToOption()
        {
            if (!_adminTabViewModelList.Contains(this.OptionViewModel)) _adminTabViewModelList.Add(this.OptionViewModel);
            this.MainViewModel.SelectedTabViewModel = this.OptionViewModel;
        }

        /// <summary>
        /// Follows the same pattern for the menu editor: it is added here once, keyed by the cached
        /// instance, and then selected at the main view model level.
        /// </summary>
        private void GoToMenu()
        {
            if (!_adminTabViewModelList.Contains(this.MenuViewModel)) _adminTabViewModelList.Add(this.MenuViewModel);
            this.MainViewModel.SelectedTabViewModel = this.MenuViewModel;
        }
        #endregion Methods

        /// <summary>
        /// Add, Edit, Delete and Save are overridden with empty bodies, so these base actions do
        /// nothing on the admin container tab itself.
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
