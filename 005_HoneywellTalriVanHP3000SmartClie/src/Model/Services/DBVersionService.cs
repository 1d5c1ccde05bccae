/*
 * Reads the latest database version number and records a new version under its name and creator.
 * Both calls go straight to the data context inherited from the service base.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    /// <summary>
    /// Version numbers of the generated binary database.
    /// </summary>
    public class DBVersionService : ServiceBase, IDBVersionService
    {
        public int GetLatestDBVersion()
        {
            return _db.GetLatestDBVersion();
        }

        public string AddDBVersion(DBVersion dbVersion)
        {
            return _db.AddDBVersion(dbVersion.Name, dbVersion.CreatedBy);
        }
    }
}
