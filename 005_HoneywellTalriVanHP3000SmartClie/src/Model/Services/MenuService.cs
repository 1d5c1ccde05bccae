/*
 * Reads menus, OEM menu names and the parent and child menu levels, and adds, updates, deletes and
 * reorders menus through the inherited data context.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    /// <summary>
    /// Menus in menu order, their OEM specific names and the menu tree.
    /// </summary>
    public class MenuService : ServiceBase, IMenuService
    {
        public List<MenuDetail> GetAllMenus()
        {
            return _db.GetAllMenus();
        }

        public List<OEMMenu> GetAllOEMMenus()
        {
            return _db.GetAllOEMMenus();
        }

        public MenuDetail GetMenu(int menuId)
        {
            throw new NotImplementedException();
        }

        public bool Add(MenuDetail menuDetail)
        {
            // Add and Update make the same AddUpdateMenu call, so AddUpdateMenu decides between
            // insert and update. Which of these two methods the caller uses makes no difference.
            _db.AddUpdateMenu(menuDetail);
            return true;
        }

        public bool Delete(Menu menu)
        {
            // Only menu.Id reaches the data layer; the other fields of the passed Menu are
            // ignored.
            _db.DeleteMenu(menu.Id);
            return true;
        }

        public bool Update(MenuDetail menuDetail)
        {
            _db.AddUpdateMenu(menuDetail);
            return true;
        }

        public List<MenuDetail> GetParentMenus()
        {
            return _db.GetParentMenus();
        }

        public List<MenuDetail> GetFirstLevelParentMenus()
        {
            return _db.GetFirstLevelParentMenus();
        }

        public List<MenuDetail> GetAllMenusForSelectedParent(int parentMenuId)
        {
            return _db.GetAllMenusForSelectedParent(parentMenuId);
        }

        public bool UpdateMenuOrderDetails(string menuOrderDtls)
        {
            _db.Update_MenuOrderDetails(menuOrderDtls);
            return true;
        }

        /// <summary>
        /// The highest menu tag in use, 0 when none.
        /// </summary>
        public int GetMaxMenuTag()
        {
            // Max over the nullable MenuTagId skips null tags, so tags {3, null, 7} give 7. The ??
            // also turns an all-null result into 0.
            return _db.Menus.Max(m => m.MenuTagId) ?? 0;
        }
    }
}
