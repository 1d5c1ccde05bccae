/*
 * Looks up the roles for a user id through the inherited Entity Framework context and returns them
 * as a list.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    public class UserService : ServiceBase, IUserService
    {
        public List<Role> GetUserRoles(string userId)
        {
            return _db.GetUserRoles(userId).ToList();
        }
    }
}
