/*
 * Drives the configuration tab: it exposes OEM, product, group, group-parameter and option lists
 * taken from the main view model's database cache, and keeps them in step through a chain of
 * selection setters. Picking an OEM fills its product list and selects the first product. That
 * fills the product's groups and selects the first group, which fills the group's parameters and
 * selects the first one, which in turn loads that parameter's type options. The constructor starts
 * this chain with the first OEM and registers three toolbar actions, and the OEM–product action
 * opens a modal mapping dialog.
 */
using System.Collections.Generic;
using System.Linq;
using Honeywell.TalriVan.HP3000SmartClient.Controls;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using GalaSoft.MvvmLight.Command;
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class ConfigViewModel : TabViewModelBase
    {
        /// <summary>
        /// Current selection at each level of the cascade; each setter writes its own field before
        /// it fills the next level's list.
        /// </summary>
        private OEMDetail _selectedOEM;
        private OEMProductDetail _selectedProduct;
        private ProductParameterDetail _selectedProductParameter;
        private GroupParameterDetail _selectedGroupParameter;


        /// <summary>
        /// These filtered lists are replaced wholesale by the selection setters, never edited in
        /// place, so bindings depend on each setter's reference check and change notification.
        /// </summary>
        private List<ProductGroupDetail> _productGroupList;
        private List<GroupParameterDetail> _groupParameterList;
        private ProductGroupDetail _selectedProductGroup;
        private List<ProductDetail> _productList;
        private List<OEMProductDetail> _OEMProductList;
        private List<ParameterDetail> _parameterList;
        private List<ProductParameterDetail> _productParameterList;

        //Parameter Type Options
        private List<ParameterTypeOptionDetail> _parameterTypeOptionList;
        private ParameterTypeOptionDetail __selectedParameterTypeOptionList;

        /// <summary>
        /// The properties below create each command on first read and cache it, so every later read
        /// returns the same instance the action items were given.
        /// </summary>
        private RelayCommand _oemProductMappingCommand;
        private RelayCommand _productParameterMappingCommand;
        private RelayCommand _parameterTypeOptionMappingCommand;

        public RelayCommand OEMProductMappingCommand
        {
            get
            {
                return _oemProductMappingCommand ?? (_oemProductMappingCommand = new RelayCommand(OEMProductMapping));
            }
        }

        public RelayCommand ProductParameterMappingCommand
        {
            get
            {
                return _productParameterMappingCommand ?? (_productParameterMappingCommand = new RelayCommand(ProductParameterMapping));
            }
        }

        public RelayCommand ParameterTypeOptionMappingCommand
        {
            get
            {
                return _parameterTypeOptionMappingCommand ?? (_parameterTypeOptionMappingCommand = new RelayCommand(ParameterTypeOptionMapping));
            }
        }

        private RelayCommand _showProductCommand;
        public RelayCommand ShowProductCommand
        {
            get
            {
                return _showProductCommand ?? (_showProductCommand = new RelayCommand(On_ShowProductCommand));
            }
        }

        private RelayCommand _checkUpdateCommand;
        public RelayCommand CheckUpdateCommand
        {
            get
            {
                return _checkUpdateCommand;
            }
        }

        public string BMName { get { return "Alex Sample"; } }

        public List<ParameterDetail> ParameterList
        {
            // Reads straight from the shared database cache, so it shows whatever list the cache
            // holds at the moment of reading.
            get { return MainViewModel.DatabaseCache.ParameterList; }
            set
            {
                if (_parameterList == value)
                    return;

                _parameterList = value;
                RaisePropertyChanged("ParameterList");
            }
        }

        public List<ParameterTypeOptionDetail> ParameterTypeOptionList
        {
            get
            {
                return _parameterTypeOptionList;
            }
            set
            {
                if (_parameterTypeOptionList == value)
                    return;

                _parameterTypeOptionList = value;
                RaisePropertyChanged("ParameterTypeOptionList");
            }
        }

        public ParameterTypeOptionDetail SelectedTypeOptionDetailsList
        {
            get
            {
                return __selectedParameterTypeOptionList;
            }
            set
            {
                if (__selectedParameterTypeOptionList == value)
                    return;

                __selectedParameterTypeOptionList = value;
                RaisePropertyChanged("SelectedTypeOptionDetailsList");
            }
        }

        public List<OEMDetail> OEMList
        {
            get { return MainViewModel.DatabaseCache.OEMList; }
        }

        public List<ProductDetail> ProductList
        {
            // ToList makes a new copy on every read, so adding or removing items on the result
            // leaves the cache's product list untouched.
            get { return MainViewModel.DatabaseCache.ProductList.ToList(); }
        }

        public List<OEMProductDetail> OEMProductList
        {
            get { return _OEMProductList; }
            set
            {
                if (_OEMProductList == value)
                    return;

                _OEMProductList = value;
                RaisePropertyChanged("OEMProductList");
            }
        }

        public List<ProductParameterDetail> ProductParameterList
        {
            get { return _productParameterList; }
            set
            {
                if (_productParameterList == value)
                    return;

                _productParameterList = value;
                RaisePropertyChanged("ProductParameterList");
            }
        }

        public OEMDetail SelectedOEM
        {
            get { return _selectedOEM; }
            set
            {
                // Comparison is by reference, so assigning the current OEM again skips the whole
                // cascade.
                if (_selectedOEM == value)
                    return;

                _selectedOEM = value;

                // Keeps only the mappings for this OEM, sorted by ProductOrder; the value must not
                // be null because its Id is read here. For example, mappings with orders 2 and 1
                // yield the order-1 product first, and that one is selected next.
                OEMProductList = MainViewModel.OEMProductList.Where(p => p.OEMId == _selectedOEM.Id).OrderBy(p => p.ProductOrder).ToList();
                // With no products for this OEM, SelectedProduct is left unchanged and the cascade
                // stops at this level.
                if (OEMProductList != null && OEMProductList.Count > 0)
                    SelectedProduct = OEMProductList[0];
                // Raised last, after every lower level of the cascade has already raised its own
                // notifications.
                RaisePropertyChanged("SelectedOEM");
            }
        }

        public List<GroupParameterDetail> GroupParameterList
        {
            get { return _groupParameterList; }
            set
            {
                if (_groupParameterList == value)
                    return;

                _groupParameterList = value;
                RaisePropertyChanged("GroupParameterList");
            }
        }

        public List<ProductGroupDetail> ProductGroupList
        {
            get { return _productGroupList; }
            set
            {
                if (_productGroupList == value)
                    return;

                _productGroupList = value;
                RaisePropertyChanged("ProductGroupList");
            }
        }

        public ProductGroupDetail SelectedProductGroup
        {
            get
            {
                return _selectedProductGroup;
            }
            set
            {
                if (_selectedProductGroup == value)
                    return;

                _selectedProductGroup = value;
                // Setting null only clears the field; GroupParameterList keeps its former
                // contents.
                if (_selectedProductGroup != null)
                {
                    // Parameters of this group sorted by ParameterOrder; selecting the first one
                    // goes on to load its type options.
                    GroupParameterList = MainViewModel.DatabaseCache.GroupParameterList.Where(gp => gp.GroupId == _selectedProductGroup.GroupId).OrderBy(p => p.ParameterOrder).ToList();
                    if (GroupParameterList != null && GroupParameterList.Count > 0)
                        SelectedGroupParameter = GroupParameterList[0];                    
                }
                RaisePropertyChanged("SelectedProductGroup");
            }
        }

        public GroupParameterDetail SelectedGroupParameter
        {
            get
            {
                return _selectedGroupParameter;
            }
            set
            {
                if (_selectedGroupParameter == value)
                    return;

                _selectedGroupParameter = value;
                if (_selectedGroupParameter != null)
                {
                    // Options are matched on the parameter's ParameterTypeId and sorted by Id.
                    // This is the end of the cascade, and no option is selected automatically.
                    ParameterTypeOptionList = MainViewModel.DatabaseCache.ParameterTypeOptionList.Where(topt => topt.ParameterTypeId == _selectedGroupParameter.ParameterTypeId).OrderBy(p => p.Id).ToList();                    
                }
                RaisePropertyChanged("SelectedGroupParameter");
            }
        }

        public OEMProductDetail SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                if (_selectedProduct == value)
                    return;

                _selectedProduct = value;
                if (_selectedProduct != null)
                {
                    // Groups of the chosen product keep the cache's order, unlike the OEM-product
                    // and group-parameter levels, which are sorted.
                    ProductGroupList = MainViewModel.DatabaseCache.ProductGroupList.Where(pg => pg.ProductId == _selectedProduct.ProductId).ToList();
                    if (ProductGroupList != null && ProductGroupList.Count > 0)
                        SelectedProductGroup = ProductGroupList[0];
                }
                RaisePropertyChanged("SelectedProduct");
            }
        }

        #region Constructors
        public ConfigViewModel()
            : base(null)
        {
        }

        public ConfigViewModel(MainViewModel mainViewModel)
            : base(mainViewModel)
        {
            Header = "_configuration";
            // Indexes the first OEM, so the cache must hold at least one OEM. This assignment runs
            // the full selection cascade before any action items exist.
            SelectedOEM = OEMList[0];

            // Clears the list so that only the three actions added below remain.
            ActionItems.Clear();
            ActionItems.Add(new ActionItem
            {
                Text = "oem - products",
                ImageSource = "mybar_settings",
                ClickCommand = OEMProductMappingCommand,
                ToolTip = "Manage OEM - Products Mapping"
            });
            ActionItems.Add(new ActionItem
            {
                Text = "prod - params",
                ImageSource = "mybar_settings",
                ClickCommand = ProductParameterMappingCommand,
                ToolTip = "Manage Product - Parameters Mapping"
            });
            ActionItems.Add(new ActionItem
            {
                Text = "param - options",
                ImageSource = "mybar_settings",
                ClickCommand =  ParameterTypeOptionMappingCommand,
                ToolTip = "Manage Parameter - Options Mapping"
            });

            // Notifies the main view model after all three additions, so it sees the finished
            // action list.
            mainViewModel.RaiseActionsChanged();
        }

        public void CheckForUpdate()
        { 

        }

        private void On_ShowProductCommand()
        { 
        }

        private void OEMProductMapping()
        {
            // Builds a new dialog and view model on each click. The view model is given the window
            // as well, and Owner ties the dialog to the main window.
            OEMProductMappingView win = new OEMProductMappingView();
            win.DataContext = new OEMProductMappingViewModel(MainViewModel, win);
            win.Owner = MainViewModel.Window;
            // ShowDialog blocks this command until the dialog is closed.
            win.ShowDialog();
        }

        private void ProductParameterMapping()
        {
        }

        private void ParameterTypeOptionMapping()
        {
        }

        #endregion // Constructors

        #region TabViewModelBase Implementation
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
        #endregion // TabViewModelBase Implementation
    }
}
