using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using GalaSoft.MvvmLight.Command;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// This class represents the logic to manage the ViewModel of OEM Details.
    /// This class provides all the function required to add / update an OEM Detail with its mapped/unmapped product(s).
    /// </summary>
    internal class OEMDetailsViewModel : PopupWindowViewModelBase
    {
        #region Fields
        private OEMViewModel _oemViewModel;
        private OEMService _oemService;
        private ProductService _productService;
        private string _name;
        private string _versionText;
        private string _splashScreenImageFileName;
        private bool _isInEditMode;
        private OEMDetail _selectedOEM;
        private ObservableCollection<OEMProductDetail> _filteredMappedProductList;
        private ObservableCollection<OEMProductDetail> _filteredMappedProductListTemp;
        private ObservableCollection<ProductDetail> _filteredNotMappedProductList;
        private ProductDetail _selectedProduct;
        private OEMProductDetail _selectedOEMProduct;
        private RelayCommand _moveToSelectedProductCommand;
        private RelayCommand _removeProductCommand;
        private RelayCommand _okCommand;

        private RelayCommand _cancelCommand;
        #endregion

        #region Properties

        public OEMProductDetail SelectedOemProduct
        {
            get { return _selectedOEMProduct; }
            set
            {
                if (_selectedOEMProduct == value)
                    return;
                _selectedOEMProduct = value;
                RaisePropertyChanged("SelectedOemProduct");
            }
        }


        public ProductDetail SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                if (_selectedProduct == value)
                    return;
                _selectedProduct = value;
                RaisePropertyChanged("SelectedProduct");
            }
        }

        /// <summary>
        /// Represents the mapped product list to current OEM.
        /// </summary>
        public ObservableCollection<OEMProductDetail> FilteredMappedProductList
        {
            get { return _filteredMappedProductList; }
            set
            {
                if (_filteredMappedProductList == value)
                    return;
                _filteredMappedProductList = value;
                RaisePropertyChanged("FilteredMappedProductList");
            }
        }

        /// <summary>
        /// Holds the instance of filtered mapped product.
        /// </summary>
        public ObservableCollection<OEMProductDetail> FilteredMappedProductListTemp
        {
            get { return _filteredMappedProductListTemp; }
            set
            {
                if (_filteredMappedProductListTemp == value)
                    return;
                _filteredMappedProductListTemp = value;
                RaisePropertyChanged("FilteredMappedProductListTemp");
            }
        }

        /// <summary>
        /// Represents the not mapped product list to current OEM.
        /// </summary>
        public ObservableCollection<ProductDetail> FilteredNotMappedProductList
        {
            get { return _filteredNotMappedProductList; }
            set
            {
                if (_filteredNotMappedProductList == value)
                    return;
                _filteredNotMappedProductList = value;
                RaisePropertyChanged("FilteredNotMappedProductList");
            }
        }

        /// <summary>
        /// Sets and gets the value true/false to decide whether it is in edit mode or not.
        /// </summary>
        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set
            {
                if (_isInEditMode == value)
                    return;

                _isInEditMode = value;
                RaisePropertyChanged("IsInEditMode");
            }
        }

        /// <summary>
        /// relay command for choosing image.
        /// </summary>
        public RelayCommand ChooseImage { get; private set; }

        /// <summary>
        /// Sets and gets the name of OEM.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;

                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Sets and gets the version text of OEM.
        /// </summary>
        public string VersionText
        {
            get { return _versionText; }
            set
            {
                if (_versionText == value)
                    return;

                _versionText = value;
                RaisePropertyChanged("VersionText");
            }
        }

        /// <summary>
        /// Sets and gets the image file name for splash screen of OEM.
        /// </summary>
        public string SplashScreenImageFileName
        {
            get { return _splashScreenImageFileName; }
            set
            {
                if (_splashScreenImageFileName == value)
                    return;

                _splashScreenImageFileName = value;
                RaisePropertyChanged("SplashScreenImageFileName");
            }
        }

        /// <summary>
        /// Sets and gets the OEM Details.
        /// </summary>
        public OEMDetail SelectedOEM
        {
            get { return _selectedOEM; }
            set
            {
                if (_selectedOEM == value)
                    return;
                _selectedOEM = value;
                RaisePropertyChanged("SelectedOEM");
            }
        }
        /// <summary>
        /// Represents the value of searched not mapped product.
        /// </summary>
        private string _searchNotMappedProductText = string.Empty;

        /// <summary>
        /// Represents the value of searched mapped product.
        /// </summary>
        private string _searchMappedProductText = string.Empty;


        /// <summary>
        /// This property gets and sets value of search not mapped product text.
        /// </summary>
        public string SearchNotMappedProductText
        {
            get { return _searchNotMappedProductText; }
            set
            {
                if (_searchNotMappedProductText == value)
                    return;

                _searchNotMappedProductText = value;
                RaisePropertyChanged("SearchNotMappedProductText");

                // The filter runs only when the text really changes, because of the equality check
                // above.
                FilterNotMappedProducts();
            }
        }

        /// <summary>
        /// This property gets and sets value of search mapped product text.
        /// </summary>
        public string SearchMappedProductText
        {
            get { return _searchMappedProductText; }
            set
            {
                if (_searchMappedProductText == value)
                    return;

                _searchMappedProductText = value;
                RaisePropertyChanged("SearchMappedProductText");

                // The filter runs only when the text really changes, because of the equality check
                // above.
                FilterMappedProducts();
            }
        }
        /// <summary>
        /// This property represents a user control command to move not mapped product in to
        /// mapped product list on click of ">>" button.
        /// </summary>
        public RelayCommand MoveToSelectedProductCommand
        {
            get
            {
                return _moveToSelectedProductCommand
                    ?? (_moveToSelectedProductCommand = new RelayCommand(MoveToSelectedProduct));
            }
        }

        /// <summary>
        /// This property represents a user control command to remove mapped product in to not
        /// mapped product list on click of "<<" button.
        /// </summary>
        public RelayCommand RemoveProductCommand
        {
            get
            {
                return _removeProductCommand
                    ?? (_removeProductCommand = new RelayCommand(RemoveProduct));
            }
        }

        /// <summary>
        /// This property reprent the command to save button click.
        /// </summary>
        public RelayCommand OkCommand
        {
            get
            {
                return _okCommand
                    ?? (_okCommand = new RelayCommand(Save_Click));
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the OEM ViewModel and its associated services and view models.
        /// 
        /// </summary>
        public OEMDetailsViewModel(MainViewModel mainViewModel, MetroWindow window, OEMViewModel oemViewModel)
            : base(mainViewModel, window)
        {
            _oemService = new OEMService();
            _productService = new ProductService();
            _oemViewModel = oemViewModel;

            ChooseImage = new RelayCommand(_ChooseImage);

            // -1 stands as the OEM id when a new OEM is being created, so both product lists are
            // loaded for an OEM that has no saved record yet.
            int OEMId = -1;

            // In edit mode the fields are copied from the OEM selected in the parent view model.
            // SelectedOEM must not be null there.
            if (oemViewModel.IsInEditMode)
            {
                SelectedOEM = oemViewModel.SelectedOEM;
                Name = oemViewModel.SelectedOEM.Name;
                VersionText = oemViewModel.SelectedOEM.VersionText;
                SplashScreenImageFileName = oemViewModel.SelectedOEM.SplashScreenFileName;
                OEMId = SelectedOEM.Id;
            }

            FilteredNotMappedProductList = new ObservableCollection<ProductDetail>(
                _productService.GetNotMappedProductForOEM(OEMId).ToList());
            FilteredMappedProductList = new ObservableCollection<OEMProductDetail>(
                _oemService.GetMappedProductForOEM(OEMId).ToList());
            // Both properties start out pointing at the same collection instance. The Temp
            // property keeps the complete mapped list, while FilteredMappedProductList can later
            // be swapped for a filtered copy.
            FilteredMappedProductListTemp = FilteredMappedProductList;
        }
        #endregion

        /// <summary>
        /// This is to filter mapped product.
        /// </summary>
        public void FilterMappedProducts()
        {
            // The filter always starts again from the complete mapped list held in Temp. Filtering
            // the already filtered list instead would shrink the result with every keystroke.
            FilteredMappedProductList = FilteredMappedProductListTemp;

            // IndexOf returns 0 for an empty search string, so empty search text matches every
            // product and restores the full list. The match ignores case and uses the current
            // culture.
            var filteredMappedProduct = FilteredMappedProductList.Where(p => p.Name.
                     IndexOf(_searchMappedProductText, 0, StringComparison.CurrentCultureIgnoreCase) != -1).ToList();
            // The result is a new collection, so Temp is left untouched and keeps every mapped
            // product.
            FilteredMappedProductList = new ObservableCollection<OEMProductDetail>(filteredMappedProduct);
            RaisePropertyChanged("FilteredMappedProductList");
        }

        /// <summary>
        /// This is to filter not mapped product.
        /// </summary>
        public void FilterNotMappedProducts()
        {
            // The source list is rebuilt from GetAllProducts on every search, less the products in
            // the complete mapped list (Temp), so moves made with the ">>" and "<<" buttons are kept.
            FilteredNotMappedProductList = new ObservableCollection<ProductDetail>(
                _productService.GetAllProducts().Where(p => !FilteredMappedProductListTemp.Any(m => m.ProductId == p.Id)).ToList());
            var filteredNotMappedProduct = FilteredNotMappedProductList.Where(p => p.Name.
                IndexOf(_searchNotMappedProductText, 0, StringComparison.CurrentCultureIgnoreCase) != -1).ToList();

            FilteredNotMappedProductList = new ObservableCollection<ProductDetail>(filteredNotMappedProduct);
            RaisePropertyChanged("FilteredNotMappedProductList");
        }

        /// <summary>
        /// This is to select image from file explorer.
        /// </summary>
        private void _ChooseImage()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".bmp";
            // Only .bmp files can be picked as the splash-screen image.
            openFileDialog.Filter = "Bitmap Files (*.bmp)|*.bmp";
            // ShowDialog returns a nullable bool, so the comparison with true also handles the
            // null result. If the dialog is cancelled, the current file name is kept.
            if (openFileDialog.ShowDialog() == true)
            {
                string fileName = openFileDialog.FileName;
                SplashScreenImageFileName = fileName;
            }
        }

        /// <summary>
        /// Overrides the abstract Save method of the base class 'PopupWindowViewModelBase'.
        /// This method saves the changes made in the OEM mapping.
        /// </summary>
        public override void Save_Click()
        {
            string productIds = string.Empty;
            OEM oem = new OEM();
            oem.Name = Name;
            oem.SplashScreenFileName = SplashScreenImageFileName;
            oem.VersionText = VersionText;
            oem.CreatedBy = _mainViewModel.CurrentUser.Id;
            oem.CreatedDate = DateTime.Now;

            // The ids of the complete mapped list (Temp), also those hidden by the search, are
            // joined into one comma-separated string. For example, ids 3, 7 and 12 give "3,7,12,"
            // here.
            for (int i = 0; i < FilteredMappedProductListTemp.Count(); i++)
            {
                productIds += FilteredMappedProductListTemp[i].ProductId.ToString() + ",";
            }
            // This drops the trailing comma, so "3,7,12," becomes "3,7,12". With no mapped
            // products the string stays empty and nothing is removed.
            if (productIds.Length > 0)
            {
                productIds = productIds.Remove(productIds.LastIndexOf(","));
            }

            var _oemService = new OEMService();
            // The choice between Update and Add follows the parent view model's edit flag, not
            // this view model's IsInEditMode property.
            if (_oemViewModel.IsInEditMode)
            {
                // An update keeps the id of the OEM being edited. CreatedBy and CreatedDate are
                // set to the current user and time on every save, including edits.
                oem.Id = SelectedOEM.Id;
                _oemService.Update(oem, productIds);
                MessageBoxHelper.ShowLocalizedMessageAsync(_window, "S_Info", "S_Save_Successfully");
            }
            else
            {
                _oemService.Add(oem, productIds);
                MessageBoxHelper.ShowLocalizedMessageAsync(_window, "S_Info", "S_Add_Success");
            }
            // The window is closed right after the message call, without waiting for the
            // asynchronous message.
            _window.Close();
        }


        /// <summary>
        /// This is used to move selected not mapped product to mapped product list.
        /// </summary>
        private void MoveToSelectedProduct()
        {
            // The ">>" command does nothing when no available product is selected.
            if (SelectedProduct == null)
                return;
            OEMProductDetail productDetail = new OEMProductDetail();
            productDetail.ProductId = SelectedProduct.Id;
            productDetail.Name = SelectedProduct.Name;
            FilteredMappedProductList.Add(productDetail);
            // While a search shows a filtered copy, the complete list in Temp gets the product as
            // well, so the next mapped-product search still starts from every mapped product.
            if (FilteredMappedProductListTemp != FilteredMappedProductList)
                FilteredMappedProductListTemp.Add(productDetail);
            // FirstOrDefault returns null when the id is not in the list. Remove(null) then finds
            // nothing to remove and leaves the list as it is.
            FilteredNotMappedProductList.Remove(FilteredNotMappedProductList.
                Where(p => p.Id == SelectedProduct.Id).FirstOrDefault());
        }


        /// <summary>
        /// This is used to move selected mapped product to not mapped product list.
        /// </summary>
        private void RemoveProduct()
        {
            // The "<<" command does nothing when no mapped product is selected.
            if (SelectedOemProduct == null)
                return;
            // ProductId is nullable. Reading Value throws InvalidOperationException if the
            // selected mapped product has no product id.
            var selectedProductId = SelectedOemProduct.ProductId.Value;
            ProductDetail product = new ProductDetail();
            product.Id = selectedProductId;
            product.Name = SelectedOemProduct.Name;
            // The product is removed from Temp first so the complete list loses it as well. When
            // both properties point to the same instance, the second Remove finds nothing and
            // changes nothing.
            FilteredMappedProductListTemp.Remove(FilteredMappedProductList.Where(p => p.ProductId == selectedProductId).FirstOrDefault());
            FilteredMappedProductList.Remove(FilteredMappedProductList.Where(p => p.ProductId == selectedProductId).FirstOrDefault());
            // The product goes back into the not-mapped list as a new ProductDetail that holds
            // only Id and Name.
            FilteredNotMappedProductList.Add(product);
        }

    }
}
