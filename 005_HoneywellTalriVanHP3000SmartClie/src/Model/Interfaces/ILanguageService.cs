using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    /// <summary>
    /// Interface for Language entity
    /// </summary>
    public interface ILanguageService
    {
        /// <summary>
        /// To Get all the Languages
        /// </summary>
        /// <returns>List of Languages</returns>
        List<Language> GetAllLanguages();
    }
}
