/*
 * Backs a menu administration tab. It loads menus from a menu service for a chosen first-level
 * parent and shows them in a grid or a tile layout. It also offers search filtering, drill-down
 * into child menus, deletion, and saving the menu order as an XML string. Adding and editing copy
 * values into the Name and IsParameterMenu form fields, set IsInEditMode, and then open a modal
 * MenuDetailsView whose view model receives this instance. Every load, filter and delete replaces
 * the whole Menus collection rather than changing it in place, so bindings follow the "Menus"
 * change notification. Most reloads go back to SelectedFLParentMenu, which the constructor sets to
 * the first first-level parent.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    #region using
    using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
    using System.Linq;
    using Honeywell.TalriVan.HP3000SmartClient.Model;
    using System.Windows;
    using Honeywell.TalriVan.HP3000SmartClient.Views;
    using Honeywell.TalriVan.HP3000SmartClient.Utilities;
    using System;
    using System.Xml.Linq;
    #endregion
    /// <summary>
    /// Implements IDataErrorInfo through the string indexer below, so bound controls can show a
    /// validation error for Name.
    /// </summary>
    public class MenuViewModel : TabViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        #region Private Variables

        /// <summary>
        /// Holds the top-level parents; the reload paths use the Id of SelectedFLParentMenu, which
        /// is picked from this list.
        /// </summary>
        private List<MenuDetail> _firstLevelParentMenuList;
        private string _searchMenuText;
        /// <summary>
        /// True when the details dialog is opened for an existing menu and false when it is opened
        /// for a new one.
        /// </summary>
        private bool _isInEditMode;
        /// <summary>
        /// Both services are created in the constructor as concrete instances; they are not passed
        /// in.
        /// </summary>
        private IMenuService _menuService;
        private IAccessabilityService _accessabilityService;
        /// <summary>
        /// Replaced, never mutated, by each load, filter or delete; the setter raises "Menus" so
        /// the grid and tile views rebind.
        /// </summary>
        private ObservableCollection<MenuDetail> _menus;
        private List<AccessibilityLevel> _accessibilityLevelList;
        private MenuDetail _selectedMenu;
        /// <summary>
        /// Parent used by MenuListChanged, RefreshMenuList and the parameterless LoadMenus, so
        /// those reloads always return to this level.
        /// </summary>
        private MenuDetail _selectedFLParentMenu;
        /// <summary>
        /// Drives the derived DefaultListViewVisibility, which is shown whenever this is not
        /// Visible.
        /// </summary>
        private Visibility _addNewGridVisibility;
        private List<MenuDetail> _parentMenus;
        /// <summary>
        /// Form field; EditSelected copies it from the selected menu and ClearForm empties it for a
        /// new entry.
        /// </summary>
        private string _name;
        private Boolean _isParameterMenu;
        private string _splashScreenImageFileName;
        /// <summary>
        /// The constructor and ToggleView keep this and _gridVisibility opposite: one Visible, the
        /// other Hidden.
        /// </summary>
        private Visibility _tileVisibility;
        private Visibility _gridVisibility;
        /// <summary>
        /// Names the layout that the next toggle will switch to, e.g. "Show Grid" while tiles are
        /// displayed.
        /// </summary>
        private string _toggleToolTip;

        #endregion

        #region Commands

        #region ToggleCommand

        private RelayCommand _toggleCommand;

        public RelayCommand ToggleCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                return _toggleCommand ??
                       (_toggleCommand = new RelayCommand(ToggleView));
            }
        }

        #endregion

        #region ShowDetailsCommand

        /// <summary> 
        /// Details Button Popup - Command 
        /// </summary>
        private RelayCommand _showDetailsCommand;

        /// <summary>
        /// Details Button Popup - Command 
        /// </summary>
        public RelayCommand ShowDetailsCommand
        {
            get
            {
                // Always opens the details dialog in edit mode through ShowDetailViewPopup; unlike
                // EditSelected, it does not check SelectedMenu or copy its values.
                return _showDetailsCommand ?? (_showDetailsCommand = new RelayCommand(ShowDetailViewPopup));
            }
        }

        #endregion

        #region AddNewDetailsCommand

        private RelayCommand<object> _loadMenuCommand;
        public RelayCommand<Object> LoadMenuCommand
        {
            get
            {
                // Bound to the LoadMenus(object) overload, which drills into the children of the
                // clicked menu whose Id is passed as the parameter.
                return _loadMenuCommand ?? (_loadMenuCommand = new RelayCommand<Object>(LoadMenus));
            }
        }

        #endregion

        #region SelectionChangedCommand
        private RelayCommand _selectionChangedCommand;

        public RelayCommand SelectionChangedCommand
        {
            get
            {
                // Plain RelayCommand takes an Action, so this resolves to the parameterless
                // LoadMenus overload, which reloads the current first-level parent and leaves tile
                // view.
                return _selectionChangedCommand ?? (_selectionChangedCommand = new RelayCommand(LoadMenus));
            }
        }
        #endregion
        #region LoadCommands
        /// <summary>
        /// Assigned in the constructor.
        /// </summary>
        public RelayCommand LoadProducts { get; private set; }

        #endregion

        #region ChooseImageCommand

        public RelayCommand ChooseImage { get; private set; }

        #endregion

        #region SaveCommand

        private RelayCommand _saveCommand;

        /// <summary>
        /// Hides the base member of the same name, so bindings resolved through this type get this
        /// command, which invokes the overridden Save.
        /// </summary>
        public new RelayCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new RelayCommand(() => Save());
                }
                return _saveCommand;
            }
        }
        #endregion
        #region RefreshCommand

        private RelayCommand _refreshCommand;

        /// <summary>
        /// Refresh Button - Command
        /// </summary>
        public RelayCommand RefreshCommand
        {
            get
            {
                // Reloads the current first-level parent and switches back to grid view if tiles
                // are showing.
                return _refreshCommand ?? (_refreshCommand = new RelayCommand(RefreshMenuList));
            }
        }
        #endregion

        #endregion

        #region Properties
        #region SearchMenuText

        /// <summary>
        /// Filter Menu List by Search Key
        /// </summary>
        public string SearchMenuText
        {
            get { return _searchMenuText; }

            set
            {
                // Skips notification and refiltering when the text is unchanged.
                if (_searchMenuText == value)
                {
                    return;
                }

                _searchMenuText = value;

                // Update bindings, no broadcast
                RaisePropertyChanged("SearchMenuText");
                // Filtering starts from GetAllMenus, so search results can include menus from
                // every parent, not only the selected one.
                FilterMenuList();
            }
        }
        #endregion

        #region ToggleToolTip

        /// <summary>
        /// Tooltip text for Toggle button
        /// </summary>
        public string ToggleToolTip
        {
            get { return _toggleToolTip; }
            set
            {
                // No equality guard here, so a notification is raised on every assignment.
                _toggleToolTip = value;
                RaisePropertyChanged("ToggleToolTip");
            }
        }
        #endregion

        #region TileVisibility

        /// <summary>
        /// Determines the visibility of Tile view
        /// </summary>
        public Visibility TileVisibility
        {
            get { return _tileVisibility; }
            set
            {
                _tileVisibility = value;
                RaisePropertyChanged("TileVisibility");
            }
        }
        #endregion

        #region GridVisibility

        /// <summary>
        /// Determines the visibility of grid view
        /// </summary>
        public Visibility GridVisibility
        {
            get { return _gridVisibility; }
            set
            {
                _gridVisibility = value;
                RaisePropertyChanged("GridVisibility");
            }
        }
        #endregion

        #region FirstLevelParentMenuList

        /// <summary>
        /// Lists out the All the first Level Menus
        /// </summary>
        public List<MenuDetail> FirstLevelParentMenuList
        {
            get
            {
                return _firstLevelParentMenuList;
            }

            set
            {
                // Reference comparison: assigning a new list with the same contents still
                // notifies.
                if (_firstLevelParentMenuList == value)
                {
                    return;
                }

                _firstLevelParentMenuList = value;

                // Update bindings, no broadcast
                RaisePropertyChanged("FirstLevelParentMenuList");
            }
        }
        #endregion

        #region ParentMenus

        /// <summary>
        /// Lists out the All the Parent Menus
        /// </summary>
        public List<MenuDetail> ParentMenus
        {
            get
            {
                return _parentMenus;
            }

            set
            {
                if (_parentMenus == value)
                {
                    return;
                }

                _parentMenus = value;

                // Update bindings, no broadcast
                RaisePropertyChanged("ParentMenus");
            }
        }
        #endregion

        #region AccessibilityLevelList

        /// <summary>
        /// List of Accessibility Levels
        /// </summary>
        public List<AccessibilityLevel> AccessibilityLevelList
        {
            get
            {
                return _accessibilityLevelList;
            }

            set
            {
                if (_accessibilityLevelList == value)
                {
                    return;
                }

                _accessibilityLevelList = value;

                // Update bindings, no broadcast
                RaisePropertyChanged("AccessibilityLevelList");
            }
        }
        #endregion

        #region Menus

        /// <summary>
        /// The <see cref="Menus" /> property's name.
        /// </summary>        
        public ObservableCollection<MenuDetail> Menus
        {
            get
            {
                return _menus;
            }
            set
            {
                if (_menus == value)
                {
                    return;
                }

                _menus = value;

                RaisePropertyChanged("Menus");
            }
        }
        #endregion

        #region IsInEditMode


        /// <summary>
        /// The <see cref="IsInEditMode" /> property's name.
        /// </summary>
        public bool IsInEditMode
        {
            get
            {
                return _isInEditMode;
            }

            set
            {
                if (_isInEditMode == value)
                {
                    return;
                }

                _isInEditMode = value;

                RaisePropertyChanged("IsInEditMode");
            }
        }
        #endregion

        #region SelectedFLParentMenu

        /// <summary>
        /// The <see cref="SelectedFLParentMenu" /> property's name.
        /// </summary>
        public MenuDetail SelectedFLParentMenu
        {
            get
            {
                return _selectedFLParentMenu;
            }
            set
            {
                if (_selectedFLParentMenu == value)
                {
                    return;
                }

                _selectedFLParentMenu = value;

                RaisePropertyChanged("SelectedFLParentMenu");
            }
        }

        #endregion

        #region SelectedMenu

        /// <summary>
        /// The <see cref="SelectedMenu" /> property's name.
        /// </summary>
        public MenuDetail SelectedMenu
        {
            get
            {
                return _selectedMenu;
            }
            set
            {
                if (_selectedMenu == value)
                {
                    return;
                }

                _selectedMenu = value;

                RaisePropertyChanged("SelectedMenu");
            }
        }

        #endregion

        #region AddNewGridVisibility
        /// <summary>
        /// The <see cref="AddNewGridVisibility" /> property's name.
        /// </summary>
        public Visibility AddNewGridVisibility
        {
            get
            {
                return _addNewGridVisibility;
            }
            set
            {
                if (_addNewGridVisibility == value)
                {
                    return;
                }

                _addNewGridVisibility = value;
                RaisePropertyChanged("AddNewGridVisibility");
                // DefaultListViewVisibility has no setter and is derived from this value, so its
                // change is raised here to keep bindings in step.
                RaisePropertyChanged("DefaultListViewVisibility");
            }
        }
        #endregion       

        #region DefaultListViewVisibility

        /// <summary>
        /// The <see cref="DefaultListViewVisibility" /> property's name.
        /// </summary>
        public Visibility DefaultListViewVisibility
        {
            get
            {
                // Visible gives Collapsed; Hidden or Collapsed gives Visible, so the default list
                // shows unless the add/edit grid is showing.
                return AddNewGridVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;                    
            }            
        }
        #endregion

        #region Name

        /// <summary>
        ///  <see cref=" Name" /> property's name.
        /// </summary>
        public string Name
        {
            get { return _name; }

            set
            {
                if (_name == value)
                {
                    return;
                }
                _name = value;

                // Update bindings, no broadcast
                RaisePropertyChanged("Name");
            }
        }

        #endregion

        #region IsParameterMenu

        /// <summary>
        ///  <see cref=" IsParameterMenu" /> property's name.
        /// </summary>
        public bool IsParameterMenu
        {
            get
            {
                return _isParameterMenu;
            }

            set
            {
                if (_isParameterMenu == value)
                {
                    return;
                }
                _isParameterMenu = value;

                // Update bindings, no broadcast
                RaisePropertyChanged("IsParameterMenu");
            }
        }
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes the specified main view model.
        /// </summary>
        /// <param name="mainViewModel">The main view model.</param>
        public MenuViewModel(MainViewModel mainViewModel) : base(mainViewModel)
        {
            // Resource-style key used as the tab header.
            Header = "_menus";
            _menuService = new MenuService();
            _accessabilityService = new AccessibilityLevelService();
            FirstLevelParentMenuList = _menuService.GetFirstLevelParentMenus();
            // Expects the service to return at least one first-level menu, because the first entry
            // becomes the selection.
            SelectedFLParentMenu = FirstLevelParentMenuList[0];
            // Menus starts as the children of that first parent.
            LoadMenusForSelectedParent(SelectedFLParentMenu.Id);
            AccessibilityLevelList = _accessabilityService.GetAllAccessibilityLevel();
            LoadProducts = new RelayCommand(_LoadProductsControl);
            // Starts in grid layout; ToggleView flips to tiles from here.
            GridVisibility = Visibility.Visible;
            TileVisibility = Visibility.Hidden;
            // Separate from FirstLevelParentMenuList: this holds the service's full parent-menu
            // list.
            ParentMenus = _menuService.GetParentMenus();
        }
        #endregion

        /// <summary>
        /// Load Menus based on parent menu
        /// </summary>
        /// <param name="parentMenuId">ParentMenuId to filter the menu list</param>
        void LoadMenusForSelectedParent(int parentMenuId)
        {
            // Builds a fresh collection and routes it through the Menus setter so the change is
            // raised.
            Menus = new ObservableCollection<MenuDetail>(_menuService.GetAllMenusForSelectedParent(parentMenuId));
        }
        /// <summary>
        /// Refresh the Grid and Tile Grid
        /// </summary>
        public void MenuListChanged()
        {
            // Reloads the first-level parent even if the user has drilled down, so after
            // DeleteSelected the view returns to that level.
            LoadMenusForSelectedParent(SelectedFLParentMenu.Id);
        }

        /// <summary>
        /// Load product control 
        /// </summary>
        private void _LoadProductsControl()
        {            
        }

        private void _RefreshListView()
        {
            Menus = new ObservableCollection<MenuDetail>(_menuService.GetAllMenus());
        }

        private void ClearForm()
        {
            // Resets the form fields before a new entry so values from a previous edit do not
            // carry over.
            Name = string.Empty;
            IsParameterMenu = false;
        }

        /// <summary>
        /// Validates the view model. In this case an error is
        /// raised if the Name property is empty.
        /// </summary>
        /// <param name="columnName">The property being validated.</param>
        /// <returns>The validation error for columnName.</returns>
        public string this[string columnName]
        {
            get
            {
                // Only "Name" is validated; any other column name returns null, meaning no error.
                if (columnName.Equals("Name"))
                {
                    if (string.IsNullOrWhiteSpace(Name))
                    {
                        // Whitespace-only names count as empty, e.g. "   " gives this message.
                        return "Name is mandatory!";
                    }
                }
                return null;
            }
        }

        public string Error { get; private set; }

        /// <summary>
        /// Adds the new.
        /// </summary>
        public override void AddNew()
        {
            // Clears edit mode and the form before the dialog opens; ShowDetailView then sets
            // IsInEditMode again from its argument (false).
            IsInEditMode = false;
            ClearForm();
            ShowDetailView(IsInEditMode);
        }

        /// <summary>
        /// show the data in details view.
        /// </summary>
        /// <param name="isEdit">if set to <c>true</c> in Edit Mode.</param>
        private void ShowDetailView(bool isEdit)
        {
            // Set before the details view model is created, since that view model is given this
            // instance.
            IsInEditMode = isEdit;
            MenuDetailsView View = new MenuDetailsView();            
            MenuDetailsViewModel ViewModel = new MenuDetailsViewModel(MainViewModel, View, this);
            View.DataContext = ViewModel;
            View.Owner = (Window)MainViewModel.Window;
            // ShowDialog blocks until the dialog closes, with the main window as its owner.
            View.ShowDialog();            
        }

        /// <summary>
        /// show the data in details view popup.
        /// </summary>
        private void ShowDetailViewPopup()
        {
            // Passes true, so the popup always opens in edit mode.
            ShowDetailView(true);
        }

        /// <summary>
        /// Edits the selected.
        /// </summary>
        public override void EditSelected()
        {           
            // With no selection the call does nothing and no dialog appears.
            if (SelectedMenu != null)
            {
                // Making the add/edit grid visible collapses the default list view through
                // DefaultListViewVisibility.
                AddNewGridVisibility = Visibility.Visible;
                Name = SelectedMenu.Name;
                // True only when IsMenuForParameter is stored as true.
                IsParameterMenu = (SelectedMenu.IsMenuForParameter) == true ? true : false;
                SelectedMenu.Id = SelectedMenu.Id;                
                IsInEditMode = true;
                ShowDetailView(IsInEditMode);
            }
        }

        /// <summary>
        /// Deletes the selected.
        /// </summary>
        public override void DeleteSelected()
        {
            // Only the Id is set on the Menu passed to the service for deletion.
            Menu menu = new Menu();            
            if (SelectedMenu != null)
            {
                menu.Id = SelectedMenu.Id;                
                _menuService.Delete(menu);                                
                // Reloads from the service after the delete, so the deleted row disappears from
                // the current first-level list.
                MenuListChanged();
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public override void Cancel()
        {
            IsInEditMode = false;
            // Collapsing the add/edit grid makes DefaultListViewVisibility Visible again.
            AddNewGridVisibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Apply Filter to Menu List - Search
        /// </summary>
        public void FilterMenuList()
        {
            // Starts from every menu, then keeps names containing the search text
            // case-insensitively, e.g. "set" matches "Settings" and "Reset"; an empty search text
            // matches every name because IndexOf returns 0.
            Menus = new ObservableCollection<MenuDetail>(_menuService.GetAllMenus());           
            IEnumerable<MenuDetail> results = Menus.Where(p => p.Name.IndexOf(_searchMenuText, 0, StringComparison.CurrentCultureIgnoreCase) != -1);
            Menus = new ObservableCollection<MenuDetail>(results.ToList());
            RaisePropertyChanged("Menus");
        }

        /// <summary>
        /// Toggle to Grid and Tile view
        /// </summary>
        void ToggleView()
        {
            // Any state other than Visible (Hidden or Collapsed) is treated as grid mode, so the
            // toggle switches to tiles.
            if (TileVisibility == Visibility.Visible)
            {
                TileVisibility = Visibility.Hidden;
                GridVisibility = Visibility.Visible;
                ToggleToolTip = "Show Tile";
            }
            else
            {
                TileVisibility = Visibility.Visible;
                GridVisibility = Visibility.Hidden;
                ToggleToolTip = "Show Grid";
            }
        }

        /// <summary>
        /// Save the Grid Order
        /// </summary>
        public override void Save()
        {
            // Writes one element per menu in the current Menus order, e.g. Id 5 with a null
            // MenuOrder becomes <Menu Id="5" MenuOrder="0" />; only the loaded or filtered menus
            // are included.
            IEnumerable<XElement> menuElements = Menus.Select(i => new XElement("Menu", new XAttribute("Id", i.Id), new XAttribute("MenuOrder", i.MenuOrder == null ? 0 : i.MenuOrder) ));       
            var menuDtls = new XElement("MenuDtls", menuElements);            
            // Sends the serialized root, shaped like <MenuDtls><Menu Id=".." MenuOrder=".."
            // />...</MenuDtls>, to the service as a single string.
            _menuService.UpdateMenuOrderDetails(menuDtls.ToString());
            // Shows a localized information message looked up by the two resource keys.
            MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "S_Info", "S_Save_Successfully");                     
        }

        /// <summary>
        /// This method is used to load the menu card view.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void LoadMenus(object parameter)
        {            
            // The command parameter must be a boxed int holding the Id of the clicked menu.
            var buttonParameter = (int)parameter;            
                // Searches only the menus currently loaded, so the Id must be on the visible
                // level.
                var selected = Menus.Where(m => m.Id == buttonParameter).FirstOrDefault();
                // Drills down only when ChildCount converts to true; e.g. 0 gives false and 3
                // gives true, so leaf menus are left as they are.
                if (selected != null && (Convert.ToBoolean(selected.ChildCount)))
                {
                    // Replaces Menus with the children; SelectedFLParentMenu is unchanged, so a
                    // refresh returns to the top level.
                    LoadMenusForSelectedParent(buttonParameter);
                }           
        }

        /// <summary>
        /// Refresh Menu List in Grid and Tile View
        /// </summary>
        void RefreshMenuList()
        {
            // Reloads the current first-level parent, which discards any drill-down or search
            // filter.
            LoadMenusForSelectedParent(SelectedFLParentMenu.Id);
            if (TileVisibility == Visibility.Visible)
{
                // Tile view is left for grid view after a refresh; the toggle also updates
                // ToggleToolTip.
                ToggleView();
            }
        }

        /// <summary>
        /// Load the menus based on Parent Menu Filter
        /// </summary>
        void LoadMenus()
        {
            // Behaves the same as RefreshMenuList: reloads the selected first-level parent and
            // leaves tile view if it is showing.
            LoadMenusForSelectedParent(SelectedFLParentMenu.Id);
            if (TileVisibility == Visibility.Visible)
            {
                ToggleView();
            }
        }

    }
}
