/*
 * Declares a lookup of a user's roles by a string user id.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    using System.Collections.Generic;

    public interface IUserService
    {
        List<Role> GetUserRoles(string userId);
    }
}
