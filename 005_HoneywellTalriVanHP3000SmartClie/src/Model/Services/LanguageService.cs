/*
 * Returns the language list from the data context's GetAllLanguages call, unchanged.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    public class LanguageService : ServiceBase, ILanguageService
    {
        public List<Language> GetAllLanguages()
        {
            return _db.GetAllLanguages();
        }
    }
}
