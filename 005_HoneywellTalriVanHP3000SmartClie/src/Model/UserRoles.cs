/*
 * Names four user roles, numbered 0 (Developer) to 3 (Guest).
 */
namespace Honeywell.TalriVan.HP3000SmartClient.Model
{
#region user roles
    public enum UserRoles
    {
        Developer,
        Administrator,
        Publisher,
        Guest
    }
#endregion
}
