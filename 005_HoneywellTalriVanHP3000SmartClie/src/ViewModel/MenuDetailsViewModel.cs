/*
 * Backs the menu details popup with copies of the menu fields, so edits stay local until OK. The
 * constructor seeds those copies from the owning MenuViewModel: from its selected menu in edit
 * mode, otherwise from the tab's values and top-level parent. The parent and accessibility lists
 * are read through that same view model, so selections are looked up by id in its lists. OK_Click
 * updates the selected menu or builds a new one, saves it through its own MenuService, then asks
 * the tab to reload and closes the window.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using Honeywell.TalriVan.HP3000SmartClient.Model;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
    using Honeywell.TalriVan.HP3000SmartClient.Utilities;
    using Honeywell.TalriVan.HP3000SmartClient.Views;

    /// <summary>
    /// Popup that adds a menu or edits the menu selected in the menu tab. OK saves it and reloads
    /// the tab's menus.
    /// </summary>
    public class MenuDetailsViewModel : PopupWindowViewModelBase
    {
        private readonly MenuViewModel _menuViewModel;
        private readonly IMenuService _menuService = new MenuService();
        private string _name;
        private string _helpText;
        private MenuDetail _selectedParentMenu;
        private AccessibilityLevel _selectedAccessibilityLevel;
        private bool _isParameterMenu;
        private bool _isEnabled = true;

        public MenuDetailsViewModel(MainViewModel mainViewModel, MenuDetailsView window, MenuViewModel menuViewModel)
            : base(mainViewModel, window)
        {
            // Assigned first, because ParentMenus and AccessibilityLevelList below read through
            // this field.
            _menuViewModel = menuViewModel;
            // These two are the add-mode starting values; edit mode overwrites them from the menu.
            _name = menuViewModel.Name;
            _isParameterMenu = menuViewModel.IsParameterMenu;
            // In edit mode the fields start from the selected menu; a new menu goes under the
            // top-level parent shown in the tab.
            MenuDetail menu = menuViewModel.IsInEditMode ? menuViewModel.SelectedMenu : null;
            if (menu != null)
            {
                // As EditSelected derives them, since the Details button does not copy them.
                _name = menu.Name;
                // A null flag counts as not a parameter menu, while a null IsEnabled below counts
                // as enabled.
                _isParameterMenu = menu.IsMenuForParameter == true;
                _helpText = menu.HelpText;
                _isEnabled = menu.IsEnabled ?? true;
                // Looks the parent up by id in the shared list so the combo box gets one of its
                // own items; an id not in the list leaves no parent selected.
                _selectedParentMenu = ParentMenus.FirstOrDefault(m => m.Id == menu.ParentMenuId);
                _selectedAccessibilityLevel = AccessibilityLevelList.FirstOrDefault(a => a.Id == menu.AccessibilityLevelId);
            }
            else if (menuViewModel.SelectedFLParentMenu != null)
            {
                _selectedParentMenu = ParentMenus.FirstOrDefault(m => m.Id == menuViewModel.SelectedFLParentMenu.Id);
            }
        }

        public List<MenuDetail> ParentMenus
        {
            get { return _menuViewModel.ParentMenus; }
        }

        public List<AccessibilityLevel> AccessibilityLevelList
        {
            get { return _menuViewModel.AccessibilityLevelList; }
        }

        public bool IsInEditMode
        {
            get { return _menuViewModel.IsInEditMode; }
        }

        public string Name { get { return _name; } set { Set(ref _name, value); } }
        public string HelpText { get { return _helpText; } set { Set(ref _helpText, value); } }
        public MenuDetail SelectedParentMenu { get { return _selectedParentMenu; } set { Set(ref _selectedParentMenu, value); } }
        public AccessibilityLevel SelectedAccessibilityLevel { get { return _selectedAccessibilityLevel; } set { Set(ref _selectedAccessibilityLevel, value); } }
        public bool IsParameterMenu { get { return _isParameterMenu; } set { Set(ref _isParameterMenu, value); } }
        public bool IsEnabled { get { return _isEnabled; } set { Set(ref _isEnabled, value); } }

        /// <summary>
        /// Saves the menu. A new menu takes the next free id and menu tag and goes last under its
        /// parent.
        /// </summary>
        public override void OK_Click()
        {
            MenuDetail menu;
            if (IsInEditMode)
            {
                menu = _menuViewModel.SelectedMenu;
            }
            else
            {
                List<MenuDetail> allMenus = _menuService.GetAllMenus();
                // A new menu gets the highest id plus one, so ids 1, 2 and 5 give 6 and an empty
                // table gives 1, and the highest menu tag plus one. Its order is the count of
                // menus already under the same parent: three children under parent 4 give order 3.
                // With no parent it counts the top-level menus, since two null nullable ints
                // compare equal.
                menu = new MenuDetail
                {
                    Id = allMenus.Count == 0 ? 1 : allMenus.Max(m => m.Id) + 1,
                    MenuTagId = _menuService.GetMaxMenuTag() + 1,
                    MenuOrder = allMenus.Count(m => m.ParentMenuId == (SelectedParentMenu == null ? (int?)null : SelectedParentMenu.Id))
                };
            }
            // Written in both modes; in edit mode this changes the selected menu object itself,
            // while its id, tag and order keep their values.
            menu.Name = Name;
            menu.HelpText = HelpText;
            menu.ParentMenuId = SelectedParentMenu == null ? (int?)null : SelectedParentMenu.Id;
            menu.AccessibilityLevelId = SelectedAccessibilityLevel == null ? (int?)null : SelectedAccessibilityLevel.Id;
            menu.IsMenuForParameter = IsParameterMenu;
            menu.IsEnabled = IsEnabled;
            // CreatedBy takes the current user on every save, edits included.
            menu.CreatedBy = _mainViewModel.CurrentUser.Id;
            if (IsInEditMode)
            {
                _menuService.Update(menu);
                MessageBoxHelper.ShowLocalizedMessageAsync(_window, "S_Info", "S_Save_Successfully");
            }
            else
            {
                _menuService.Add(menu);
                MessageBoxHelper.ShowLocalizedMessageAsync(_window, "S_Info", "S_Add_Success");
            }
            _menuViewModel.MenuListChanged();
            _window.Close();
        }
    }
}
