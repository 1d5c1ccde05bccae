using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// Tab for editing one OEM's per-product, per-group parameter defaults. Choosing a product
    /// reloads its groups, and choosing a group reloads its parameter rows, so selections cascade
    /// top-down.
    /// </summary>
    public class OEMGroupProductParameterConfigurationViewModel : TabViewModelBase
    {
        #region Variables

        /// <summary>
        /// Parameter Detail list to be dislayed in the Grid
        /// </summary>
        private List<ParameterLevelConfig> _parameterLevelConfigList;

        /// <summary>
        /// Reference for parent view model
        /// </summary>
        private MainViewModel _mainViewModel;

        /// <summary>
        /// Service object for oem
        /// </summary>
        private OEMService _oemService;

        /// <summary>
        /// Service object for oem group product parameter
        /// </summary>
        private OEMGroupProductParameterService _oEMGroupProductParameterService;

        /// <summary>
        /// List of OEMs
        /// </summary>
        private List<OEMDetail> _oemList;

        /// <summary>
        /// Oem Product Group Parameters
        /// </summary>
        private List<OEMProductGroupParameters_Dummy> _oEMProductGroupParametersList;

        /// <summary>
        /// List of oems and products mapped
        /// </summary>
        private List<OEMProductDetail> _oemProductList;

        /// <summary>
        /// List of product and groups mapped
        /// </summary>
        private List<ProductGroupsAndParameter> _oemProductGroupList;

        /// <summary>
        /// Selected group
        /// </summary>
        private ProductGroupsAndParameter _selectedProductGroup;

        /// <summary>
        /// Selected product
        /// </summary>
        private OEMProductDetail _selectedProduct;

        /// <summary>
        /// Selected OEM
        /// </summary>
        private OEMDetail _selectedOEM;

        /// <summary>
        /// selected configuration for parameters
        /// </summary>
        private ParameterLevelConfig _selectedParameterLevelConfig;

        /// <summary>
        /// Save command
        /// </summary>
        private RelayCommand _saveCommand;

        /// <summary>
        /// Backing field for selction changed command
        /// </summary>
        private RelayCommand _oemSelectionChangedCommand;

        /// <summary>
        /// Backing field for product selection changed command
        /// </summary>
        private RelayCommand _productSelectionChangedCommand;

        /// <summary>
        /// Backing field for mousedoubleclickcommand
        /// </summary>
        private RelayCommand _mouseDoubleClickCommand;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Property to hold the parameter level configuration list
        /// </summary>
        public List<ParameterLevelConfig> ParameterLevelConfigList
        {
            get
            {
                return _parameterLevelConfigList;
            }
            set
            {
                if (_parameterLevelConfigList == value)
                    return;

                _parameterLevelConfigList = value;
                RaisePropertyChanged("ParameterLevelConfigList");
            }
        }

        public ParameterLevelConfig SelectedParameterLevelConfig
        {
            get
            {
                return _selectedParameterLevelConfig;
            }
            set
            {
                _selectedParameterLevelConfig = value;
                RaisePropertyChanged("SelectedParameterLevelConfig");
            }
        }

        /// <summary>
        /// Property to hold the product group parameters
        /// </summary>
        public List<OEMProductGroupParameters_Dummy> OEMProductGroupParametersList
        {
            get { return _oEMProductGroupParametersList; }
            set
            {
                _oEMProductGroupParametersList = value;
                RaisePropertyChanged("OEMProductGroupParametersList");
            }
        }

        /// <summary>
        /// Property to hold the oem product info
        /// </summary>
        public List<OEMProductDetail> OemProductList
        {
            get { return _oemProductList; }
            set
            {
                _oemProductList = value;
                RaisePropertyChanged("OemProductList");
            }
        }

        /// <summary>
        /// Property to hold the oem product group info
        /// </summary>
        public List<ProductGroupsAndParameter> OemProductGroupList
        {
            get { return _oemProductGroupList; }
            set
            {
                _oemProductGroupList = value;
                RaisePropertyChanged("OemProductGroupList");
            }
        }

        /// <summary>
        /// Property to hold the OEM list
        /// </summary>
        public List<OEMDetail> OemList
        {
            get { return _oemList; }
            set
            {
                _oemList = value;
                RaisePropertyChanged("OemList");
            }
        }

        /// <summary>
        /// Property to hold the Selected Product
        /// </summary>
        public OEMProductDetail SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                _selectedProduct = value;
                RaisePropertyChanged("SelectedProduct");
                // Setting a product reloads its groups at once, and that selects the first group,
                // which reloads the parameter grid. A null product (a cleared selection) has no
                // groups; a product without an id throws here.
                LoadGroupsProducts();
            }
        }

        /// <summary>
        /// Property to hold the Selected Product Group
        /// </summary>
        public ProductGroupsAndParameter SelectedProductGroup
        {
            get { return _selectedProductGroup; }
            set
            {
                _selectedProductGroup = value;
                RaisePropertyChanged("SelectedProductGroup");
                // Every group change rebuilds the grid from the service, so edits not yet saved
                // for the previous group are discarded.
                LoadParameters();
            }
        }

        /// <summary>
        /// Property to hold the Selected OEM
        /// </summary>
        public OEMDetail SelectedOEM
        {
            get { return _selectedOEM; }
            set
            {
                _selectedOEM = value;
                // Only stores the OEM. Products are refreshed through OEMSelectionChangedCommand,
                // not from this setter.
                RaisePropertyChanged("SelectedOEM");
            }
        }

        /// <summary>
        /// Property to hold the Selection Changed Command
        /// </summary>
        public RelayCommand OEMSelectionChangedCommand
        {
            get
            {
                return _oemSelectionChangedCommand
                    ?? (_oemSelectionChangedCommand = new RelayCommand(LoadProducts));
            }
        }

        /// <summary>
        /// Property to hold the Selection Changed Command
        /// </summary>
        public RelayCommand ProductSelectionChangedCommand
        {
            get
            {
                return _productSelectionChangedCommand
                    ?? (_productSelectionChangedCommand = new RelayCommand(LoadDetails));
            }
        }

        /// <summary>
        /// Property to hold the save command
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new RelayCommand(Save);
                }
                return _saveCommand;
            }
        }

        /// <summary>
        /// Property to hold the mouse double click command
        /// </summary>
        public RelayCommand MouseDoubleClickCommand
        {
            get
            {
                return _mouseDoubleClickCommand
                    ?? (_mouseDoubleClickCommand = new RelayCommand(ShowDetailView));
            }
        }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the OEMGroupProductParameterConfigurationViewModel class.
        /// </summary>
        /// <param name="mainViewModel">Instance of MainViewModel</param>
        public OEMGroupProductParameterConfigurationViewModel(MainViewModel mainViewModel) : base(mainViewModel)
        {
            this._mainViewModel = mainViewModel;
            this._oEMGroupProductParameterService = new OEMGroupProductParameterService();
            this.Header = "oem group product parameter configuration";
            this._oemService = new OEMService();
            OemList = _oemService.GetAllOEMs();
            // With no OEMs, SelectedOEM stays null and products are requested for id 0.
            if (OemList.Count > 0)
                SelectedOEM = OemList[0];
            LoadProductsForOEM(SelectedOEM == null ? 0 : SelectedOEM.Id);
        }

        /// <summary>
        /// Method to load product list
        /// </summary>
        private void LoadProductsForOEM(int OEMId)
        {
            // The first product, if any, is selected, which loads its groups and parameters. An
            // OEM without products leaves the grid empty.
            OemProductList = _oemService.GetMappedProductForOEM(OEMId);
            if (OemProductList.Count > 0)
                SelectedProduct = OemProductList[0];
            else
                ParameterLevelConfigList = null;
        }

        /// <summary>
        /// Method to load product list
        /// </summary>
        private void LoadProducts()
        {
            // Only the product list is replaced. SelectedProduct, its groups and the grid still
            // show the previous OEM until the user picks a product.
            if (SelectedOEM != null)
            {
                OemProductList = _oemService.GetMappedProductForOEM(SelectedOEM.Id);
            }
        }

        /// <summary>
        /// Method to load groups for the selceted oem and product
        /// </summary>
        private void LoadGroupsProducts()
        {
            ProductService productService = new ProductService();
            OemProductGroupList = SelectedProduct == null ? null : productService.GetMappedGroupsAndParametersForProduct(SelectedProduct.ProductId.Value);
            // When the product has no groups, the group selection is cleared, which empties the
            // grid.
            if (OemProductGroupList != null && OemProductGroupList.Count > 0)
                SelectedProductGroup = OemProductGroupList[0];
            else
                SelectedProductGroup = null;
        }

        /// <summary>
        /// Method to load parameters
        /// </summary>
        private void LoadParameters()
        {
            // The list starts empty, so if any selection is missing the grid is cleared rather
            // than left stale.
            List<ParameterLevelConfig> parameterLevelConfigs = new List<ParameterLevelConfig>();
            if (SelectedProduct != null && SelectedOEM != null && SelectedProductGroup != null)
            {
                OEMProductGroupParametersList = _oEMGroupProductParameterService.GetAllParametersForSettingDefaults(SelectedOEM.Id, Convert.ToInt32(SelectedProduct.ProductId), Convert.ToInt32(SelectedProductGroup.Id));

                foreach (var item in OEMProductGroupParametersList)
                {
                    List<string> lstVisibility = new List<string>();
                    ParameterLevelConfig config = new ParameterLevelConfig();
                    config.OEMProductGroupParameters_Dummy = item;
                    config.AccessibilityLevelList = _mainViewModel.DatabaseCache.AccessibilityList.ToList();
                    // Only options that belong to this parameter's type are offered. For example,
                    // with a ParameterTypeId of 3, only options whose ParameterTypeId is 3 are
                    // listed.
                    config.ParameterTypeOptionList = _mainViewModel.DatabaseCache.ParameterTypeOptionList.Where(p => p.ParameterTypeId == item.ParameterTypeId).ToList();
                    if (config.ParameterTypeOptionList != null && config.ParameterTypeOptionList.Count > 0)
                    {
                        var option = config.ParameterTypeOptionList.Where(ptod => ptod.TypeOptionId == item.DefaultValueId).FirstOrDefault();

                        // A stored default that is no longer among the options falls back to the
                        // first option, so saving writes that first option instead.
                        if ((option != null))
                            config.SelectedParameterTypeOption = option;
                        else
                            config.SelectedParameterTypeOption = config.ParameterTypeOptionList[0];
                    }

                    if (config.AccessibilityLevelList != null && config.AccessibilityLevelList.Count > 0)
                    {
                        // The lookup uses the cache's own list, while the fallback uses the copied
                        // list. The first entry is the default when the stored level id is not
                        // found.
                        AccessibilityLevel accessibility = _mainViewModel.DatabaseCache.AccessibilityList.Where(acl => acl.Id == item.AccessibilityLevelId).FirstOrDefault();
                        if (accessibility != null)
                        {
                            config.SelectedAccessiblityLevel = accessibility;
                        }
                        else
                            config.SelectedAccessiblityLevel = config.AccessibilityLevelList[0];
                    }

                    // Visibility starts from the stored value, so a save keeps it unless the row
                    // was changed.
                    lstVisibility.Add(ParameterLevelConfig.ParameterVisiblity.Yes.ToString());
                    lstVisibility.Add(ParameterLevelConfig.ParameterVisiblity.No.ToString());
                    config.VisibilityList = lstVisibility;
                    config.SelectedVisiblity = item.IsVisible ? lstVisibility[0] : lstVisibility[1];
                    parameterLevelConfigs.Add(config);
                }
            }
            ParameterLevelConfigList = parameterLevelConfigs;
        }

        /// <summary>
        /// Method to load details
        /// </summary>
        private void LoadDetails()
        {
        }

        private void ShowDetailView()
        {
            OEMGroupProductParameterConfigurationDetailsView oEMGroupProductParameterConfigurationDetailsView = new OEMGroupProductParameterConfigurationDetailsView();
            OEMGroupProductParameterConfigurationDetailsViewModel oEMGroupProductParameterConfigurationDetailsViewModel = new OEMGroupProductParameterConfigurationDetailsViewModel(_mainViewModel, oEMGroupProductParameterConfigurationDetailsView, this, SelectedParameterLevelConfig);
            oEMGroupProductParameterConfigurationDetailsView.DataContext = oEMGroupProductParameterConfigurationDetailsViewModel;
            oEMGroupProductParameterConfigurationDetailsView.Owner = this.MainViewModel.Window;
            oEMGroupProductParameterConfigurationDetailsView.ShowDialog();
        }

        /// <summary>
        /// Method to save oem product group parameters
        /// </summary>
        public void Save()
        {
            if (ParameterLevelConfigList != null)
            {
                // Each grid row becomes one OGPPLS element. A missing option or access level is
                // written as 0, and visibility maps "Yes" to "1" and anything else to "0".
                var update = from i in ParameterLevelConfigList
                             select
                             new XElement("OGPPLS",
                                       new XAttribute("OemId", i.OEMProductGroupParameters_Dummy.OEMId),
                                       new XAttribute("GrpId", i.OEMProductGroupParameters_Dummy.GroupId),
                                       new XAttribute("PrdId", i.OEMProductGroupParameters_Dummy.ProductId),
                                       new XAttribute("ParaId", i.OEMProductGroupParameters_Dummy.ParameterId),
                                       new XAttribute("DValId", i.SelectedParameterTypeOption == null ? 0 : i.SelectedParameterTypeOption.TypeOptionId),
                                       new XAttribute("ALId", i.SelectedAccessiblityLevel == null ? 0 : i.SelectedAccessiblityLevel.Id),
                                       new XAttribute("Visiblity", i.SelectedVisiblity.ToString() == "Yes" ? "1" : "0"));
                // All rows go to the service as one XML document in a single update call.
                XElement xmlElement = new XElement("OGPPLSDtls", update);
                _oEMGroupProductParameterService.UpdateOEMGroupProductParameterDefaultSettings(xmlElement.ToString());
                // The success message is shown after the update call returns; no result is checked
                // here.
                Utilities.MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "S_Info", "S_Save_Successfully");
            }
            else
            {
                Utilities.MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "S_Info", "M_No_Data_To_Save");
            }
        }
    }
}
