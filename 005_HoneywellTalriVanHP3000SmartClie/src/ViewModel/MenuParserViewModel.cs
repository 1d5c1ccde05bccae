/*
 * Reads a tree of menus out of a binary database through the reader of a BinaryDBParcerViewModel
 * and shows one level at a time in a popup window. The constructor reads the main menu at the
 * header's address and lists its children. LoadMenuCommand goes down into a chosen menu and adds a
 * breadcrumb, and clicking a breadcrumb trims the trail back to it. Menus holds the current level
 * and NavItems the breadcrumb trail, which stays index-aligned with _navMenus. Every read seeks
 * the shared reader first, so no method depends on where an earlier one left the stream.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MenuModel = Honeywell.TalriVan.HP3000SmartClient.Model.MenuDetail;
using System.Collections.ObjectModel;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using MahApps.Metro.Controls;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using System.IO;
using BMenu = Honeywell.TalriVan.HP3000SmartClient.USBCommunication.BMenu;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    #region  Constructor
    /// <summary>
    /// MenuParserViewModel ViewModel
    /// </summary>
    public class MenuParserViewModel : PopupWindowViewModelBase
    {

        /// <summary>
        /// Children of the menu at the end of the breadcrumb trail. After construction the
        /// collection is cleared and refilled in place, so anything bound to it sees the change.
        /// </summary>
        private ObservableCollection<MenuModel> _menus;
        private ObservableCollection<NavItem> _navItems;
        // The menu of each breadcrumb, at the same index as its crumb in _navItems.
        private List<BMenu> _navMenus = new List<BMenu>();
        /// <summary>
        /// Supplies the binary reader and the header, and every seek and read in this class moves
        /// its one shared stream position.
        /// </summary>
        private BinaryDBParcerViewModel _dbParcerViewModel;
        private RelayCommand<object> _loadMenuCommand;
        private IMenuService _menuService;
        private MenuModel _selectedMenu;


        public MenuParserViewModel(MainViewModel mainViewModel, MetroWindow window, BinaryDBParcerViewModel dbParcerViewModel)
            : base(mainViewModel, window)
        {
            _dbParcerViewModel = dbParcerViewModel;
            _menuService = new MenuService();
            BMenu menu = new BMenu();
            MenuModel m = new MenuModel();
            m.BMenu = menu;
            // The main menu record sits at the address stored in the database header.
            _dbParcerViewModel.Reader.BaseStream.Seek(_dbParcerViewModel.HeaderStructure.MainMenuAddress, SeekOrigin.Begin);
            menu.Read(_dbParcerViewModel.Reader);
            m.Name = _GetLocalizedString(menu.NameAddress);
            m.Id = menu.Id;

            _menus = new ObservableCollection<MenuModel>();

            _navItems = new ObservableCollection<NavItem>();

            // Child menus are found through a table of 4-byte addresses at FirstChildMenuAddress,
            // with child i's address at FirstChildMenuAddress + i * 4. With the table at 0x100,
            // the third child's address is read from 0x108. A count of zero leaves Menus empty.
            for (int i = 0; i < menu.ChildMenuCount; i++)
            {
                MenuModel curMenu = new MenuModel();
                BMenu childMenu = new BMenu();
                _dbParcerViewModel.Reader.BaseStream.Seek(menu.FirstChildMenuAddress + (i * 4), SeekOrigin.Begin);
                uint menuAddress = _dbParcerViewModel.Reader.ReadUInt32();
                curMenu.MenuAddress = Convert.ToInt32(menuAddress);
                _dbParcerViewModel.Reader.BaseStream.Seek(menuAddress, SeekOrigin.Begin);
                childMenu.Read(_dbParcerViewModel.Reader);

                curMenu.BMenu = childMenu;
                curMenu.Id = childMenu.Id;
                curMenu.Name = _GetLocalizedString(childMenu.NameAddress);

                _menus.Add(curMenu);
            }

            NavItem nav = new NavItem();
            nav.Name = m.Name;
            nav.Id = m.Id;
            nav.NavigateCommandFired += new Action<object>(nav_NavigateCommandFired);
            _navItems.Add(nav);
            // The root crumb and its menu are added together, so index 0 of both lists is the main
            // menu.
            _navMenus.Add(menu);

            RaisePropertyChanged("Menus");
            RaisePropertyChanged("NavItems");


        }

        /// <summary>
        /// Going back keeps every breadcrumb up to and including the clicked one. With four crumbs
        /// and a click on the second (index 1), the items at indexes 2 and 3 are removed, and the
        /// children of the clicked crumb's menu are listed again.
        /// </summary>
        private void nav_NavigateCommandFired(object obj)
        {
            // The parameter must be a boxed int, or the cast throws.
            int buttonParameter = (int)obj;
            // If several crumbs share an Id, the earliest one is used. An Id that matches no crumb
            // changes nothing.
            NavItem item = _navItems.FirstOrDefault(m => m.Id == buttonParameter);
            if (item != null)
            {
                int navItemIndex = _navItems.IndexOf(item);

                // Looping over a copy lets items be removed from _navItems inside the loop.
                ObservableCollection<NavItem> copyNavItems = new ObservableCollection<NavItem>(_navItems);
                int i = 0;
                foreach (NavItem nav in copyNavItems)
                {
                    if (i > navItemIndex)
                    {
                        _navItems.Remove(nav);
                        // Each removal takes the entry just past the kept crumb, so _navMenus
                        // shrinks in step with _navItems and stays aligned by index.
                        _navMenus.RemoveAt(navItemIndex + 1);
                    }
                    i++;
                }
                LoadMenusForSelectedParent(_navMenus[navItemIndex]);
            }
        }

        #endregion

        #region  Commands .........
        /// <summary>
        /// Created on first use and reused afterwards.
        /// </summary>
        public RelayCommand<object> LoadMenuCommand
        {
            get
            {
                return _loadMenuCommand ?? (_loadMenuCommand = new RelayCommand<object>(LoadMenus));
            }
        }

        private void LoadMenus(object parameter)
        {
            MenuModel parentMenu = _menus.Where(m => m.Id == Convert.ToInt32(parameter)).FirstOrDefault();

            MenuModel m = new MenuModel();
            BMenu menu = new BMenu();
            // The parameter is used as the stream offset of the menu record, and the menu is read
            // from that offset.
            _dbParcerViewModel.Reader.BaseStream.Seek(Convert.ToInt32(parameter), SeekOrigin.Begin);
            uint menuAddress = _dbParcerViewModel.Reader.ReadUInt32();
            _dbParcerViewModel.Reader.BaseStream.Seek(Convert.ToInt32(parameter), SeekOrigin.Begin);
            menu.Read(_dbParcerViewModel.Reader);

            m.BMenu = menu;
            m.Id = menu.Id;
            m.Name = _GetLocalizedString(menu.NameAddress);

            NavItem nav = new NavItem();
            nav.Name = m.Name;
            nav.Id = m.Id;
            nav.NavigateCommandFired += new Action<object>(nav_NavigateCommandFired);
            // Crumb and menu are pushed together so that back-navigation can find this menu by the
            // crumb's index.
            _navItems.Add(nav);
            _navMenus.Add(menu);
            LoadMenusForSelectedParent(menu);
        }

        private void LoadMenusForSelectedParent(BMenu parentMenu)
        {
            // Menus returns _menus, so the same collection is emptied and refilled rather than
            // replaced.
            this.Menus.Clear();
            for (int i = 0; i < parentMenu.ChildMenuCount; i++)
            {
                MenuModel curMenu = new MenuModel();
                BMenu childMenu = new BMenu();
                // Uses the same 4-byte address table layout as the constructor's loop.
                _dbParcerViewModel.Reader.BaseStream.Seek(parentMenu.FirstChildMenuAddress + (i * 4), SeekOrigin.Begin);
                uint menuAddress = _dbParcerViewModel.Reader.ReadUInt32();
                curMenu.MenuAddress = Convert.ToInt32(menuAddress);
                _dbParcerViewModel.Reader.BaseStream.Seek(menuAddress, SeekOrigin.Begin);
                childMenu.Read(_dbParcerViewModel.Reader);

                curMenu.BMenu = childMenu;
                curMenu.Id = childMenu.Id;

                string defaultName = curMenu.Name = _GetLocalizedString(childMenu.NameAddress);

                // A nonzero flag means the menu carries a list of OEM-specific names that may
                // replace its default name.
                if (Convert.ToBoolean(childMenu.HasOEMSpecificName))
                {
                    for (int index = 0; index < curMenu.BMenu.OEMNameCount; index++)
                    {
                        // OEM entries are 6 bytes apart. With FistOEMBasedNameAddress at 0x200 and
                        // three entries, records are read at 0x200, 0x206 and 0x20C.
                        _dbParcerViewModel.Reader.BaseStream.Seek(curMenu.BMenu.FistOEMBasedNameAddress + (index * 6), SeekOrigin.Begin);
                        BOEMMenu oemMenu = new BOEMMenu();
                        oemMenu.Read(_dbParcerViewModel.Reader);
                        // Only the first entry with OEMId 11 is used, and the search stops there.
                        // If no entry matches, the default name stays.
                        if (oemMenu.OEMId == 11)
                        {
                            curMenu.Name = _GetLocalizedString(oemMenu.NameAddress);
                            break;
                        }
                    }

                    // An empty OEM name falls back to the default name.
                    if (string.IsNullOrEmpty(curMenu.Name))
                        curMenu.Name = defaultName;
                }
                else
                    curMenu.Name = defaultName;


                this.Menus.Add(curMenu);
            }
        }

        #endregion

        #region  Properties .........
        /// <summary>
        /// Gets or sets the Menus.
        /// </summary>
        /// <value>The Menus.</value>
        public ObservableCollection<MenuModel> Menus
        {
            get { return _menus; }
            set
            {
                // Assigning the same reference again raises no notification.
                if (_menus == value)
                    return;
                _menus = value;
                RaisePropertyChanged("Menus");
            }
        }

        public ObservableCollection<NavItem> NavItems
        {
            get { return _navItems; }
            set
            {
                // Same guard as Menus, so only a different collection triggers a NavItems
                // notification.
                if (_navItems == value)
                    return;
                _navItems = value;
                RaisePropertyChanged("NavItems");
            }
        }

        public MenuModel SelectedMenu
        {
            get { return _selectedMenu; }
            set
            {
                if (_selectedMenu == value)
                    return;
                _selectedMenu = value;
                RaisePropertyChanged("SelectedMenu");
            }
        }

        /// <summary>
        /// Reads single bytes from the given address until a zero byte or the end of the stream and
        /// decodes what was collected as UTF-8. The terminator is left out, and a string with no
        /// terminator runs to the end of the stream.
        /// </summary>
        private string ReadString(uint address)
        {
            _dbParcerViewModel.Reader.BaseStream.Seek(address, SeekOrigin.Begin);
            List<byte> readBytes = new List<byte>();
            byte[] bytes = new byte[1];
            while (true)
            {
                if (_dbParcerViewModel.Reader.BaseStream.Read(bytes, 0, 1) == 0)
                {
                    break;
                }
                // Only a zero byte decodes to "\0", so this stops at the string terminator.
                if (Encoding.UTF8.GetString(bytes) == "\0")
                {
                    break;
                }
                readBytes.Add(bytes[0]);
            }
            return Encoding.UTF8.GetString(readBytes.ToArray());
        }
        /// <summary>
        /// Names are stored indirectly: the given address holds a 4-byte pointer to the
        /// null-terminated text, so two seeks are needed.
        /// </summary>
        private string _GetLocalizedString(uint address)
        {
            _dbParcerViewModel.Reader.BaseStream.Seek(address, SeekOrigin.Begin);
            uint stringAddress = _dbParcerViewModel.Reader.ReadUInt32();
            return ReadString(stringAddress);
        }




        #endregion
    }
}
