/*
 * Declares the menu operations the client relies on: listing menus and OEM menus, fetching one by
 * id, adding, updating, parent and child lookups, and reordering.
 */
using System.Collections.Generic;
using System.Windows;
namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    public interface IMenuService
    {
        List<MenuDetail> GetAllMenus();
        List<OEMMenu> GetAllOEMMenus();
        MenuDetail GetMenu(int menuId);
        bool Add(MenuDetail menuDetail);
        /// <summary>
        /// Delete takes a Menu, while Add and Update take a MenuDetail.
        /// </summary>
        bool Delete(Menu menu);
        bool Update(MenuDetail menuDetail);
        List<MenuDetail> GetParentMenus();
        List<MenuDetail> GetFirstLevelParentMenus();
        List<MenuDetail> GetAllMenusForSelectedParent(int parentMenuId);
        /// <summary>
        /// The whole menu order arrives as one string, so the implementation sets its format.
        /// </summary>
        bool UpdateMenuOrderDetails(string menuOrderDtls);
        int GetMaxMenuTag();
    }
}
