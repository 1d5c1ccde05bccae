using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using System.Security.Principal;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.Model
{
    /// <summary>
    /// The current user is the signed-in Windows user (DOMAIN\name) with the roles UserService
    /// finds for that name; it is kept in Application.Current.Properties["CurrentUser"].
    /// </summary>
    public static class UserUtility
    {
        public static void InitializeUser()
        {
            User user = new User { Id = WindowsIdentity.GetCurrent().Name };
            user.Roles = new UserService().GetUserRoles(user.Id);
            Application.Current.Properties["CurrentUser"] = user;
        }
    }
}
