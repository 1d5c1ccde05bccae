using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using System;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    /// <summary>
    /// Interface for DBVersion entity
    /// </summary>
    public interface IDBVersionService
    {
        /// <summary>
        /// To Get the latest DBVersion
        /// </summary>
        /// <returns>DBVersion number</returns>
        int GetLatestDBVersion();

        /// <summary>
        /// To Add DBVersion
        /// </summary>
        /// <param name="dbVersion"> Genric type of DBVersion as input </param>
        /// <returns>String</returns>
        string AddDBVersion(DBVersion dbVersion);
    }
}
