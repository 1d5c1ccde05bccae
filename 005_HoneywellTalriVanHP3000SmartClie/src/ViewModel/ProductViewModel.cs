/*
 * Edits products in place on the tab: SelectedProduct is both the list selection and the object
 * being edited. Setting it reloads the two mapping lists from the product service. Two commands
 * move groups and parameters between NotMappedList and MappedList. Save then sends the product
 * with the mapped ids split into parameters and groups. Id -1 marks an unsaved product and is also
 * the id queried when nothing is selected.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using GalaSoft.MvvmLight.Command;
    using Honeywell.TalriVan.HP3000SmartClient.Model;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
    using Honeywell.TalriVan.HP3000SmartClient.Utilities;

    /// <summary>
    /// Product tab: lists the products and edits the selected or a new one in place, with the
    /// groups and parameters mapped to it.
    /// </summary>
    public class ProductViewModel : TabViewModelBase
    {
        private readonly IProductService _productService;
        private List<ProductDetail> _productList;
        private ProductDetail _selectedProduct;
        private ObservableCollection<ProductGroupsAndParameter> _mappedList;
        private ObservableCollection<ProductGroupsAndParameter> _notMappedList;
        private ProductGroupsAndParameter _selectedMapped;
        private ProductGroupsAndParameter _selectedNotMapped;
        private RelayCommand _moveToMappedCommand;
        private RelayCommand _removeMappedCommand;

        public ProductViewModel(MainViewModel mainViewModel)
            : base(mainViewModel)
        {
            Header = "_products";
            _productService = new ProductService();
            ProductList = _productService.GetAllProducts();
            // Loaded once when the tab is built, unlike ProductList, which is reloaded after each
            // save or delete.
            MemoryMapList = new MemoryMapService().GetAllMemoryMaps();
        }

        public List<ProductDetail> ProductList
        {
            get { return _productList; }
            set
            {
                _productList = value;
                RaisePropertyChanged("ProductList");
            }
        }

        public List<MemoryMap> MemoryMapList { get; private set; }

        public List<ProductCategory> ProductCategoryList
        {
            // Comes from the main view model's shared database cache, not from this tab's service.
            get { return MainViewModel.DatabaseCache.ProductCategoryList; }
        }

        /// <summary>
        /// The product being edited; choosing one loads its mapped and not mapped groups and
        /// parameters.
        /// </summary>
        public ProductDetail SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                // Setting the same object again returns before the lists reload, so unsaved moves
                // between the lists are kept.
                if (_selectedProduct == value) return;
                _selectedProduct = value;
                RaisePropertyChanged("SelectedProduct");
                int productId = _selectedProduct != null ? _selectedProduct.Id : -1;
                // New collections replace the old ones, so moves made with the commands are
                // dropped whenever the selection changes.
                MappedList = new ObservableCollection<ProductGroupsAndParameter>(_productService.GetMappedGroupsAndParametersForProduct(productId));
                NotMappedList = new ObservableCollection<ProductGroupsAndParameter>(_productService.GetNotMappedGroupsAndParametersForProduct(productId));
            }
        }

        public ObservableCollection<ProductGroupsAndParameter> MappedList
        {
            get { return _mappedList; }
            set { _mappedList = value; RaisePropertyChanged("MappedList"); }
        }

        public ObservableCollection<ProductGroupsAndParameter> NotMappedList
        {
            get { return _notMappedList; }
            set { _notMappedList = value; RaisePropertyChanged("NotMappedList"); }
        }

        public ProductGroupsAndParameter SelectedMapped
        {
            get { return _selectedMapped; }
            set { _selectedMapped = value; RaisePropertyChanged("SelectedMapped"); }
        }

        public ProductGroupsAndParameter SelectedNotMapped
        {
            get { return _selectedNotMapped; }
            set { _selectedNotMapped = value; RaisePropertyChanged("SelectedNotMapped"); }
        }

        public RelayCommand MoveToMappedCommand
        {
            get { return _moveToMappedCommand ?? (_moveToMappedCommand = new RelayCommand(_MoveToMapped)); }
        }

        public RelayCommand RemoveMappedCommand
        {
            get { return _removeMappedCommand ?? (_removeMappedCommand = new RelayCommand(_RemoveMapped)); }
        }

        public override void AddNew()
        {
            base.AddNew();
            // Id -1 is the unsaved-product marker that Save and DeleteSelected rely on; the setter
            // loads the lists for that id.
            SelectedProduct = new ProductDetail { Id = -1 };
        }

        public override void EditSelected()
        {
            // Only sets the mode; the product itself is edited through SelectedProduct.
            if (SelectedProduct != null)
                IsInEditMode = true;
            else
                MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "H_Error", "M_Select_An_Item");
        }

        public override void DeleteSelected()
        {
            // Id > 0 excludes a product from AddNew that was never saved, which gets the same
            // message as no selection.
            if (SelectedProduct != null && SelectedProduct.Id > 0)
            {
                _productService.Delete(new Product { Id = SelectedProduct.Id });
                ProductList = _productService.GetAllProducts();
                // Clearing the selection also reloads the mapping lists for id -1.
                SelectedProduct = null;
            }
            else
                MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "H_Error", "M_Select_An_Item");
        }

        /// <summary>
        /// Saves the product and its mapping: the mapped ids as comma-separated lists of
        /// parameters and of groups, in the order shown. Id -1 adds a new product.
        /// </summary>
        public override void Save()
        {
            if (SelectedProduct == null)
            {
                MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "S_Info", "M_No_Data_To_Save");
                return;
            }
            SelectedProduct.CreatedBy = MainViewModel.CurrentUser.Id;
            // Ids keep MappedList order. With items (Id 4, parameter), (Id 2, group) and (Id 7,
            // parameter) this gives "4,7" and "2". An empty list gives two empty strings, and an
            // IsParameter value other than 0 or 1 falls into neither.
            string parameterIds = string.Join(",", MappedList.Where(m => m.IsParameter == 1).Select(m => m.Id));
            string groupIds = string.Join(",", MappedList.Where(m => m.IsParameter == 0).Select(m => m.Id));
            _productService.AddProductandMappingDetails(SelectedProduct, parameterIds, groupIds);
            // The message is chosen before IsInEditMode is reset below.
            MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "S_Info", IsInEditMode ? "S_Save_Successfully" : "S_Add_Success");
            IsInEditMode = false;
            // In the lookup that follows, SelectedProduct still means the saved object. An edited
            // product is therefore replaced by its reloaded copy with the same id, and its mapping
            // lists reload from the service.
            ProductList = _productService.GetAllProducts();
            // A new product (Id -1) is no longer selected, so a second Save cannot insert it again.
            SelectedProduct = ProductList.FirstOrDefault(p => p.Id == SelectedProduct.Id);
        }

        public override void Cancel()
        {
            IsInEditMode = false;
            // Also reloads the mapping lists for id -1, discarding any moves not saved.
            SelectedProduct = null;
        }

        private void _MoveToMapped()
        {
            if (SelectedNotMapped == null) return;
            // Added to the end of MappedList, so Save lists it after the items already mapped; a
            // null selection does nothing.
            MappedList.Add(SelectedNotMapped);
            NotMappedList.Remove(SelectedNotMapped);
        }

        private void _RemoveMapped()
        {
            if (SelectedMapped == null) return;
            // The reverse move; the item is added while SelectedMapped still points at it, then
            // removed.
            NotMappedList.Add(SelectedMapped);
            MappedList.Remove(SelectedMapped);
        }
    }
}
