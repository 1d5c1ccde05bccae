using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using System.Collections.Generic;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// Dialog view model that shows the products mapped to an OEM, read from the main view model's
    /// caches. OK only closes the view, and nothing is saved.
    /// </summary>
    public class OEMProductMappingViewModel : ViewModelBase
    {
        #region Variables
        private ILocalizationDataService _dataService;
        private OEMProductMappingView _dataView;
        private LocalizationData _data;
        private MainViewModel _mainViewModel;
        #endregion Variables

        #region Commands
        /// <summary>
        /// Backing field for OkCommand
        /// </summary>
        private RelayCommand _okCommand;

        /// <summary>
        /// Property to hold the OkCommand
        /// </summary>
        public RelayCommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new RelayCommand(OK_Click);
                }
                return _okCommand;
            }
        }
        #endregion Commands

        #region Properties
        /// <summary>
        /// Property to hold the Id
        /// </summary>
        public int Id
        {
            // _data is never assigned in this class, so Id is 0 while _data is null.
            get { return _data == null ? 0 : _data.Id; }
        }

        /// <summary>
        /// Property to hold the OEM list
        /// </summary>
        public List<OEMDetail> OEMList
        {
            get
            {
                return _mainViewModel.DatabaseCache.OEMList;
            }
        }

        /// <summary>
        /// Property to hold the product list
        /// </summary>
        public List<ProductDetail> ProductList
        {
            get
            {
                return _mainViewModel.DatabaseCache.ProductList;

            }
        }

        public List<OEMProductDetail> SelectedProductList
        {
            get;
            set;
        }

        private OEMDetail _selectedOEM;

        /// <summary>
        /// Property to hold the selected OEM
        /// </summary>
        public OEMDetail SelectedOEM
        {
            get { return _selectedOEM; }
            set
            {
                // The reference check skips the reload when the same OEM is selected again.
                if (_selectedOEM == value)
                    return;

                _selectedOEM = value;
                // The filter reads _selectedOEM.Id, so a cleared selection (null) keeps the list.
                // SelectedProductList has no notifying setter, so the change is raised by hand here.
                if (_selectedOEM != null)
                    SelectedProductList = _mainViewModel.OEMProductList.Where(p => p.OEMId == _selectedOEM.Id).ToList();
                RaisePropertyChanged("SelectedProductList");
                RaisePropertyChanged("SelectedOEM");
            }
        }
        #endregion Properties

        /// <summary>
        /// Initializes OEMProductMappingViewModel with the specified parameters.
        /// </summary>
        /// <param name="mainViewModel">Instance of MainViewModel</param>
        public OEMProductMappingViewModel(MainViewModel mainViewModel, OEMProductMappingView mappingView)
        {
            _mainViewModel = mainViewModel;
            // _mainViewModel must be set first because OEMList and the setter both read it. An
            // empty OEM cache selects nothing.
            if (OEMList.Count > 0)
                SelectedOEM = OEMList[0];
            _dataView = mappingView;
        }

        private void OK_Click()
        {
            _dataView.Close();
        }
    }
}
