/*
 * Keeps one shared store of lookup lists read through the model services, and notifies bound views
 * when a list is replaced. Callers get the single instance from GetInstance. Most properties
 * create their service and query it on first read, then keep returning the same list object.
 * Initialize eagerly loads OEMs, OEM products and a per-product parameter table that
 * GetParameterList serves. MenuListChanged and TypeOptionDetailsListChanged reload through
 * services that only the matching getters create, so those getters must be read first.
 */
using GalaSoft.MvvmLight;

using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Common
{
    /// <summary>
    /// Database Cache to keep static data frequently used for faster performance
    /// </summary>
    public sealed class DatabaseCache:ViewModelBase
    {
        /// <summary>
        /// Static instance of Database Cache
        /// </summary>
        private static DatabaseCache _instance;
        /// <summary>
        /// Set by the MenuList and ParentMenuList getters and reused by MenuListChanged.
        /// </summary>
        private MenuService _menuService;
        /// <summary>
        /// Shared by GroupParameterList and ChildGroupList, and created by whichever of the two is
        /// read first.
        /// </summary>
        private Model.Interfaces.IGroupService _groupService;

        /// <summary>
        /// Method to create instance of Database class
        /// </summary>
        /// <returns></returns>
        public static DatabaseCache GetInstance()
        {
            // The null check and the creation both run under a lock on the type object, so
            // concurrent first calls build at most one instance.
            lock (typeof(DatabaseCache))
            {
                if (_instance == null)
                {
                    _instance = new DatabaseCache();
                }
            }
            return _instance;
        }
        #region Instatiations

        private OEMService _oemService = null;
        private Model.Interfaces.ITypeOptionService _typeOptionService = null;
        private ProductService _productService = null;
        private AccessibilityLevelService _accessibilityLevelService = null;
        private ParameterService _parameterService = null;
        private ParameterTypeService _parameterTypeService = null;
        private ParameterTypeOptionService _parameterTypeOptionService = null;
        #endregion

        #region Variables

        
        /// <summary>
        /// Stays null until Initialize runs, so OEMProductList returns null before then.
        /// </summary>
        private List<OEMProductDetail> _oemProductList = null;
        /// <summary>
        /// Maps a product id to that product's parameters, and is filled only by LoadParameters.
        /// </summary>
        private Dictionary<int, List<ParameterDetail>> _productParameterList = new Dictionary<int, List<ParameterDetail>>();
        private List<OEMDetail> _oemList = null;
        private List<ProductDetail> _productList = null;
        private ObservableCollection<TypeOptionDetail> _typeOptionDetailsList = null;
        private ObservableCollection<MenuDetail> _menuList = null;
        private List<ChildGroupDetail> _childGroupList = null;
        private ObservableCollection<MenuDetail> _parentMenuList = null;

        private List<AccessibilityLevel> _accessibilityList = null;
        private List<ProductGroupDetail> _productGroupList = null; 
        private List<ParameterDetail> _parameterList = null;
        private List<GroupParameterDetail> _groupParameterList = null;
        private List<ProductCategory> _productCategoryList = null;

        private List<ParameterType> _parameterTypeList = null; 
        private List<ParameterTypeOptionDetail> _parameterTypeOptionList = null;
        #endregion

        /// <summary>
        /// Private, so instances come only from GetInstance.
        /// </summary>
        private DatabaseCache()
        {
           
        }

        #region Properties

        /// <summary>
        /// To load all Parameters from DB
        /// </summary>
        public List<ParameterDetail> ParameterList
        {
            get
            {
                if (_parameterService == null) _parameterService = new ParameterService();
                // The null checks make the first read query the service and later reads return the
                // same List object, so changes one caller makes to that list are seen by every
                // other caller.
                if (_parameterList == null) _parameterList = _parameterService.GetAllParameters();
                return _parameterList;
            }
        }
        public List<GroupParameterDetail> GroupParameterList
        {
            get
            {
                if (_groupService == null) _groupService = new GroupService();
                if (_groupParameterList == null) _groupParameterList = _groupService.GetAllGroupParameters();
                return _groupParameterList;
            }
        }

        public List<ChildGroupDetail> ChildGroupList
        {
            get
            {
                if (_groupService == null) _groupService = new GroupService();
                if (_childGroupList == null) _childGroupList = _groupService.GetAllChildGroups();
                return _childGroupList;
            }
        }
        public IEnumerable<ParameterType> ParameterTypeList
        {
            get
            {
                if (_parameterTypeList == null)
                {
                    // The service is created here only while the list is null, and after the first
                    // load the field keeps that instance.
                    _parameterTypeService = new ParameterTypeService();
                    _parameterTypeList = _parameterTypeService.GetAllParameterTypes();
                }
                return _parameterTypeList;
            }
        }

        public List<ParameterTypeOptionDetail> ParameterTypeOptionList
        {
            get
            {
                if (_parameterTypeOptionService == null) _parameterTypeOptionService = new ParameterTypeOptionService();
                if (_parameterTypeOptionList == null) _parameterTypeOptionList = _parameterTypeOptionService.GetAllParameterTypeOptions();
                return _parameterTypeOptionList;
            }
        }

        public ObservableCollection<MenuDetail> MenuList
        {
            get
            {
                if (_menuList == null)
                {
                    _menuService = new MenuService();
                    // Copies the service result into an ObservableCollection so that bound
                    // controls see later adds and removes.
                    _menuList = new ObservableCollection<MenuDetail>(_menuService.GetAllMenus());
                }
                return _menuList;
            }
        }

        public ObservableCollection<MenuDetail> ParentMenuList
        {
            get { 
                if(_parentMenuList == null)
                {
                    _menuService = new MenuService();
                    _parentMenuList = new ObservableCollection<MenuDetail>(_menuService.GetParentMenus());
                }
                return _parentMenuList;
            }
        }
        public void MenuListChanged()
        {
            // Replacing both collections and raising PropertyChanged by name makes bindings
            // re-read the getters. _menuService must already have been set by MenuList or
            // ParentMenuList.
            _parentMenuList = _parentMenuList = new ObservableCollection<MenuDetail>(_menuService.GetParentMenus());
            _menuList = new ObservableCollection<MenuDetail>(_menuService.GetAllMenus());
            RaisePropertyChanged("ParentMenuList");
            RaisePropertyChanged("MenuList");
        }

        public void TypeOptionDetailsListChanged()
        {
                // Needs _typeOptionService, which only the TypeOptionDetailsList getter creates.
                _typeOptionDetailsList = (new ObservableCollection<TypeOptionDetail>(_typeOptionService.GetAllTypeOptions()));
                RaisePropertyChanged("TypeOptionDetailsList");
        }

        /// <summary>
        /// To Load all OEMs
        /// </summary>
        public List<OEMDetail> OEMList
        {
            get
            {
                if (_oemList == null)
                {
                    _oemService = new OEMService();
                    _oemList = _oemService.GetAllOEMs();
                }
                return _oemList;
            }
        }

        public List<ProductGroupDetail> ProductGroupList
        {
            get
            {
                if (_productService == null)
                {
                    _productService = new ProductService();
                }
                if (_productGroupList == null)
                    _productGroupList = _productService.GetAllProductGroups();
                return _productGroupList;
            }
        }

        /// <summary>
        /// To Load all Products
        /// </summary>
        public List<ProductDetail> ProductList
        {
            get
            {
                if (_productList == null)
                {
                    // Assigns a fresh ProductService over any existing one, and ProductGroupList
                    // and ProductCategoryList then reuse whichever instance is current.
                    _productService = new ProductService();
                    _productList = _productService.GetAllProducts();
                }
                return _productList;
            }
        }

        /// <summary>
        /// To Load all Accessibility Details
        /// </summary>
        public IEnumerable<AccessibilityLevel> AccessibilityList
        {
            get
            {
                if (_accessibilityList == null)
                {
                    _accessibilityLevelService = new AccessibilityLevelService();
                    _accessibilityList =_accessibilityLevelService.GetAllAccessibilityLevel();
                }
                return _accessibilityList;
            }
        }

        public IEnumerable<OEMProductDetail> OEMProductList
        {
            // Has no lazy load, so the value comes only from Initialize.
            get { return _oemProductList; }
        }
        
        public ObservableCollection<TypeOptionDetail> TypeOptionDetailsList
        {
            get 
            {
                // The load is tied to creating the service rather than to a null list, so it
                // happens only on the first read. After that, only the setter or
                // TypeOptionDetailsListChanged replace the collection.
                if (_typeOptionService == null)
                {
                   _typeOptionService = new TypeOptionService();
                    _typeOptionDetailsList = new ObservableCollection<TypeOptionDetail>(_typeOptionService.GetAllTypeOptions());
                }
                return _typeOptionDetailsList; 
            }
            // Raises PropertyChanged so that views bound to TypeOptionDetailsList pick up the new
            // collection.
            set { _typeOptionDetailsList = (value);
                this.RaisePropertyChanged("TypeOptionDetailsList");
            }
        }

        public List<ProductCategory> ProductCategoryList
        {
            get
            {
                if (_productService == null)
                {
                    _productService = new ProductService();
                }
                if (_productCategoryList == null)
                {
                    _productCategoryList = _productService.GetAllProductCategories();
                }
                return _productCategoryList;
            }
            // Replacing the list notifies bindings, and assigning null makes the next read query
            // the service again.
            set
            {
                _productCategoryList = value;
                RaisePropertyChanged("ProductCategoryList");
            }

        }
    #endregion

        public void Initialize()
        {
            // The services are created before they are used, and LoadParameters runs last because
            // it walks _oemProductList using _parameterService.
            _oemService = new OEMService();
            _productService = new ProductService();
            _parameterService = new ParameterService();
            _parameterTypeOptionService = new ParameterTypeOptionService();

            // Reloads unconditionally, overwriting any list that OEMList had already cached.
            _oemList = _oemService.GetAllOEMs();
            _oemProductList = _productService.GetAllOEMProducts();
            LoadParameters();
        }

        public void RefreshTypeOptionList()
        {
        }

        private void LoadParameters()
        {
            // Runs one query per OEM product, keyed by ProductId.Value. A null ProductId throws
            // InvalidOperationException, and a repeated id overwrites the earlier entry: two rows
            // for product 7 leave a single key 7.
            for (int i = 0; i < _oemProductList.Count; i++)
            {
                var oemProduct = _oemProductList[i];
                _productParameterList[oemProduct.ProductId.Value] = _parameterService.GetAllParameters(oemProduct.ProductId.Value);
            }
        }

        public IEnumerable<ParameterDetail> GetParameterList(int productId)
        {
            // Indexes the dictionary directly, so a product id not loaded by Initialize throws
            // KeyNotFoundException. The caller receives the cached list itself.
            return _productParameterList[productId];
        }
    }

    
}
