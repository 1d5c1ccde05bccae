/*
 * View model for the home tab, hosted by a MainViewModel that it reads shared lists from and whose
 * selected tab it switches. Its navigation commands either point
 * MainViewModel.SelectedTabViewModel at another tab or open the firmware transfer window as a
 * modal dialog. It also keeps a chain of selections: choosing an OEM narrows the OEM product list
 * and picks its first product, and choosing a product parameter narrows the option list to that
 * parameter's type. The two constructors differ: only the one taking a MainViewModel sets up the
 * header, visibility, commands and action items.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    #region using
    using GalaSoft.MvvmLight.Command;
    using System.Collections.Generic;
    using System.Linq;
    using Honeywell.TalriVan.HP3000SmartClient.Model;
    using System.Data.Entity;
    using Honeywell.TalriVan.HP3000SmartClient.Common;
    using Ionic.Zip;
    using Honeywell.TalriVan.HP3000SmartClient.Utilities;
    using System.Windows;
    using Honeywell.TalriVan.HP3000SmartClient.Views;
    #endregion

    public partial class HomeViewModel : TabViewModelBase
    {
        #region Local Variable

        /// <summary>
        /// Backing fields for the selection chain; SelectedOEM's setter writes _OEMProductList
        /// (through OEMProductList) and _selectedProduct (through SelectedProduct) as well as its
        /// own field.
        /// </summary>
        private OEMDetail _selectedOEM;
        private OEMProductDetail _selectedProduct;
        private ProductParameterDetail _selectedProductParameter;
        private List<ProductDetail> _productList;
        private List<OEMProductDetail> _OEMProductList;
        private List<ParameterDetail> _parameterList;
        private List<ProductParameterDetail> _productParameterList;
        private List<ParameterTypeOptionDetail> _parameterTypeOptionList;

        #endregion

        #region public

        public const string SETTINGS_FILE_NAME = "QuickSetProSmartClient.Settings";

        #endregion

        #region Private Command
        private RelayCommand _checkUpdateCommand;
        private RelayCommand _goToProjectEditor;
        private RelayCommand _goToAdminCommand;
        private RelayCommand _generateBinaryDatabaseCommand;
        private RelayCommand _goToProjectFileTransfer;
        private RelayCommand _goToFirmWareFileTransfer;
        #endregion


        /// <summary>
        /// Each lazily built command getter creates its RelayCommand on first read and returns that
        /// same instance afterwards, so every binding shares one command object.
        /// </summary>
        public RelayCommand GoToProjectFileTransferCommand
        {
            get
            {
                return _goToProjectFileTransfer ?? (_goToProjectFileTransfer = new RelayCommand(GoToProjectFileTransfer));
            }
        }

        public RelayCommand GoToFirmWareFileTransferCommand
        {
            get
            {
                return _goToFirmWareFileTransfer ?? (_goToFirmWareFileTransfer = new RelayCommand(GoToFirmWareFile));
            }
        }

        public RelayCommand GoToAdminCommand
        {
            get
            {
                return _goToAdminCommand ?? (_goToAdminCommand = new RelayCommand(GoToAdmin));
            }
        }

        public RelayCommand GenerateBinaryDatabaseCommand
        {
            get
            {
                return _generateBinaryDatabaseCommand ?? (_generateBinaryDatabaseCommand = new RelayCommand(On_GenerateBinaryDatabaseCommand));
            }
        }

        /// <summary>
        /// Unlike the lazy getters, this returns a field assigned only in the MainViewModel
        /// constructor, so it stays null on an instance made with the parameterless constructor.
        /// </summary>
        public RelayCommand CheckUpdateCommand
        {
            get
            {
                return _checkUpdateCommand;
            }
        }

        public RelayCommand GoToProjectEditorCommand
        {
            get
            {
                return _goToProjectEditor ?? (_goToProjectEditor = new RelayCommand(GoToProjectEditor));
            }
        }


        #region Binary file related
        public string BMName
        {
            get
            {
                return "Jordan Reyes";
            }
        }

        #endregion

        /// <summary>
        /// No backing field: this reads MainViewModel.DatabaseCache on every access and raises no
        /// change notification of its own.
        /// </summary>
        public List<OEMDetail> OEMList
        {
            get
            {
                return MainViewModel.DatabaseCache.OEMList;
            }
        }
        /// <summary>
        /// The getter reads the shared DatabaseCache list, while the setter stores into
        /// _productList and raises ProductList.
        /// </summary>
        public List<ProductDetail> ProductList
        {
            get { return MainViewModel.DatabaseCache.ProductList; }
            set
            {
                if (_productList == value)
                {
                    return;
                }

                _productList = value;
                RaisePropertyChanged("ProductList");
            }
        }
        /// <summary>
        /// Replaced wholesale by SelectedOEM with a fresh filtered list, so bindings see a new list
        /// instance per OEM change.
        /// </summary>
        public List<OEMProductDetail> OEMProductList
        {
            get { return _OEMProductList; }
            set
            {
                if (_OEMProductList == value)
                {
                    return;
                }

                _OEMProductList = value;
                RaisePropertyChanged("OEMProductList");
            }
        }
        public List<ParameterDetail> ParameterList
        {
            get { return MainViewModel.DatabaseCache.ParameterList; }
            set
            {
                if (_parameterList == value)
                {
                    return;
                }

                _parameterList = value;
                RaisePropertyChanged("ParameterList");
            }
        }
        public List<ProductParameterDetail> ProductParameterList
        {
            get { return _productParameterList; }
            set
            {
                if (_productParameterList == value)
                {
                    return;
                }

                _productParameterList = value;
                RaisePropertyChanged("ProductParameterList");
            }
        }
        public List<ParameterTypeOptionDetail> ParameterTypeOptionList
        {
            get { return _parameterTypeOptionList; }
            set
            {
                if (_parameterTypeOptionList == value)
                {
                    return;
                }

                _parameterTypeOptionList = value;
                RaisePropertyChanged("ParameterTypeOptionList");
            }
        }

        /// <summary>
        /// Changing the OEM cascades: for an OEM with Id 3, OEMProductList becomes every entry of
        /// MainViewModel.OEMProductList whose OEMId is 3. SelectedProduct is then set to its first
        /// entry. Notifications fire as OEMProductList, then SelectedProduct, then SelectedOEM
        /// last.
        /// </summary>
        public OEMDetail SelectedOEM
        {

            get { return _selectedOEM; }
            set
            {
                if (_selectedOEM == value)
                {
                    return;
                }
                // The field must be set before filtering, because the filter lambda reads
                // _selectedOEM rather than value. Clearing the selection to null leaves the
                // product list of the previously selected OEM in place.
                _selectedOEM = value;

                if (_selectedOEM != null)
                    OEMProductList = MainViewModel.OEMProductList.Where(p => p.OEMId == _selectedOEM.Id).ToList();

                // If the new OEM has no products, the filtered list is empty and SelectedProduct
                // keeps the product chosen for the previous OEM.
                if (OEMProductList != null && OEMProductList.Count > 0)
                    SelectedProduct = OEMProductList[0];

                RaisePropertyChanged("SelectedOEM");
            }
        }
        public OEMProductDetail SelectedProduct
        {

            get { return _selectedProduct; }
            set
            {
                if (_selectedProduct == value)
                {
                    return;
                }

                _selectedProduct = value;

                RaisePropertyChanged("SelectedProduct");
            }
        }

        /// <summary>
        /// Selecting a product parameter refreshes ParameterTypeOptionList before
        /// SelectedProductParameter is raised. Setting it to null leaves the earlier option list
        /// unchanged.
        /// </summary>
        public ProductParameterDetail SelectedProductParameter
        {

            get { return _selectedProductParameter; }
            set
            {
                if (_selectedProductParameter == value)
                {
                    return;
                }

                _selectedProductParameter = value;

                if (_selectedProductParameter != null)
                {
                    // Two steps: find the parameter in the cached ParameterList by the selection's
                    // ParameterId to get its ParameterTypeId. Then keep only the options of that
                    // type, e.g. type 7 keeps every option whose ParameterTypeId is 7.
                    var parameterTypeId = MainViewModel.DatabaseCache.ParameterList.Where(p => p.Id == _selectedProductParameter.ParameterId).FirstOrDefault().ParameterTypeId;
                    ParameterTypeOptionList = MainViewModel.ParameterTypeOptionList.Where(p => p.ParameterTypeId == parameterTypeId).ToList();
                }

                RaisePropertyChanged("SelectedProductParameter");
            }
        }

        #region Commands
        /// <summary>
        /// Of these, only GotoConfigCommand and GotoProjectConfigCommand are assigned in the code
        /// shown, both in the MainViewModel constructor.
        /// </summary>
        public RelayCommand GotoConfigCommand { get; set; }
        public RelayCommand GotoOEMCommand { get; set; }
        public RelayCommand GotoProductCommand { get; set; }
        public RelayCommand GotoParameterCommand { get; set; }
        public RelayCommand GotoOptionCommand { get; set; }
        public RelayCommand GotoProjectConfigCommand { get; set; }
        #endregion

        private Visibility _IsProgressVisible;
        public Visibility IsProgressVisible
        {
            get { return _IsProgressVisible; }
            set
            {
                if (_IsProgressVisible == value)
                    return;
                _IsProgressVisible = value;
                RaisePropertyChanged("IsProgressVisible");
            }
        }

        /// <summary>
        /// A Visibility field defaults to Visibility.Visible, so the constructor's assignment of
        /// Visible hits the early return and raises no event; the Collapsed assignment to
        /// IsProgressVisible does raise one.
        /// </summary>
        private Visibility _IsImageVisible;
        public Visibility IsImageVisible
        {
            get { return _IsImageVisible; }
            set
            {
                if (_IsImageVisible == value)
                    return;
                _IsImageVisible = value;
                RaisePropertyChanged("IsImageVisible");
            }
        }

        #region Constructor

        public string APP_DIRECTORY_NAME = AppConstants.UserFriendlyAppName;

        /// <summary>
        /// Passes null to the base, so nothing is initialised here; the command and visibility
        /// setup below runs only in the MainViewModel constructor.
        /// </summary>
        public HomeViewModel() : base(null)
        {
        }
        /// <summary>
        /// Header "_home" is the tab caption; the underscore follows the WPF access-key convention.
        /// </summary>
        public HomeViewModel(MainViewModel mainViewModel) : base(mainViewModel)
        {
            Header = "_home";
            IsProgressVisible = System.Windows.Visibility.Collapsed;
            IsImageVisible = System.Windows.Visibility.Visible;
            // CheckUpdateCommand is created eagerly here rather than lazily like the other command
            // properties.
            _checkUpdateCommand = new RelayCommand(CheckForUpdate);


            GotoConfigCommand = new RelayCommand(ShowConfigView);
            GotoProjectConfigCommand = new RelayCommand(ShowProjectConfigView);


            // Disable Home module tile
            ActionItems.Clear();
        }
        #endregion

        public void On_GenerateBinaryDatabaseCommand()
        {
        }

        public void CheckForUpdate()
        {
        }

        private void ShowConfigView()
        {
            MainViewModel.SelectedTabViewModel = MainViewModel.ConfigViewModel;
        }

        /// <summary>
        /// Builds the view first so the view model can be given it, then binds it as DataContext.
        /// Owner is set to the main window before ShowDialog, which blocks until the dialog closes.
        /// </summary>
        private void GoToFirmWareFile()
        {
            FirmwareTransferView firmwareTransferView = new FirmwareTransferView();
            FirmwareTransferViewModel firmwareTransferViewModel = new FirmwareTransferViewModel(MainViewModel,firmwareTransferView);
            firmwareTransferView.DataContext = firmwareTransferViewModel;
            firmwareTransferView.Owner = MainViewModel.Window;
            firmwareTransferView.ShowDialog();
        }

        /// <summary>
        /// Both this and GoToProjectEditor select MainViewModel.ProjectEditorViewModel, so
        /// GotoProjectConfigCommand and GoToProjectEditorCommand lead to the same tab.
        /// </summary>
        private void ShowProjectConfigView()
        {
            MainViewModel.SelectedTabViewModel = MainViewModel.ProjectEditorViewModel;
        }

        private void GoToProjectEditor()
        {
            MainViewModel.SelectedTabViewModel = MainViewModel.ProjectEditorViewModel;
        }
        /// <summary>
        /// Switches tabs by replacing MainViewModel.SelectedTabViewModel.
        /// </summary>
        private void GoToAdmin()
        {
            MainViewModel.SelectedTabViewModel = MainViewModel.AdminViewModel;
        }

        #region Unused Members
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

        #endregion
    }
}
