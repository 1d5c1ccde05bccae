using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// Tab for editing each product's alias name for the selected OEM.
    /// </summary>
    public class OEMProductAliasViewModel : TabViewModelBase
    {
        /// <summary>
        /// List of OEMs
        /// </summary>
        private List<OEMDetail> _oemList;

        /// <summary>
        /// Slected Oem
        /// </summary>
        private OEMDetail _selectedOEM;

        /// <summary>
        /// List of oem products
        /// </summary>
        private List<OEMProductDetail> _oemProductList;

        /// <summary>
        /// OEM Service object
        /// </summary>
        private OEMService _oemService;

        /// <summary>
        /// Save command
        /// </summary>
        private RelayCommand _saveCommand;

        /// <summary>
        /// Backing field for selction changed command
        /// </summary>
        private RelayCommand _selectionChangedCommand;

        /// <summary>
        /// Property to hold the Selection Changed Command
        /// </summary>
        public RelayCommand SelectionChangedCommand
        {
            get
            {
                return _selectionChangedCommand
                    ?? (_selectionChangedCommand = new RelayCommand(LoadProducts));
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
        /// Property to hold the Selected OEM
        /// </summary>
        public OEMDetail SelectedOEM
        {
            get { return _selectedOEM; }
            set
            {
                _selectedOEM = value;
                RaisePropertyChanged("SelectedOEM");
            }
        }

        /// <summary>
        /// Property to hold the oem list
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
        /// Initializes a new instance of the OEM Product mapping
        /// </summary>
        /// <param name="mainViewModel">Instance of MainViewModel</param>
        public OEMProductAliasViewModel(MainViewModel mainViewModel) : base(mainViewModel)
        {
            Header = "product alias";
            _oemService = new OEMService();
            OemList = _oemService.GetAllOEMs();
            if (OemList.Count > 0)
                SelectedOEM = OemList[0];
            // With no OEMs, products are requested for OEM id 0.
            LoadProductsForOEM(SelectedOEM == null ? 0 : SelectedOEM.Id);
        }

        /// <summary>
        /// Method to load product list
        /// </summary>
        private void LoadProductsForOEM(int OEMId)
        {
            OemProductList = _oemService.GetMappedProductForOEM(OEMId);
        }

        /// <summary>
        /// Method to save Oem product mapping
        /// </summary>
        public override void Save()
        {
            // Every product of the current OEM is sent, not just the changed ones, and a null
            // alias is written as an empty string. OemProductList must not be null, or the query
            // throws when enumerated.
            var update = from i in OemProductList
                         select
                         new XElement("OEMPA",
                                   new XAttribute("OEMId", i.OEMId),
                                   new XAttribute("ProdId", i.ProductId),
                                   new XAttribute("Alias", i.AliasName == null ? string.Empty : i.AliasName));

            // The whole list goes to the service in one call as a single XML document.
            XElement xmlElement = new XElement("OEMPAPDtls", update);
            _oemService.UpdateOEMProductAliasDetails(xmlElement.ToString());
            MessageBoxHelper.ShowLocalizedMessageAsync(this.MainViewModel.Window, "S_Info", "S_Save_Successfully");
        }

        /// <summary>
        /// Method to load product list
        /// </summary>
        private void LoadProducts()
        {
            // A null selection keeps the current product list unchanged.
            if (SelectedOEM != null)
                LoadProductsForOEM(SelectedOEM.Id);
        }
    }
}
