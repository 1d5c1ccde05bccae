/*
 * Lists localization texts through the data context and inserts new ones, handing back the key
 * that the insert produced.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    /// <summary>
    /// Add inserts the row through the entity set and returns its new Id.
    /// </summary>
    public class LocalizationDataService : ServiceBase, ILocalizationDataService
    {
        public List<LocalizationData> GetAllLocalizationData()
        {
            return _db.GetAllLocalizationData();
        }

        public LocalizationData GetLocalizationData(int localizationDataId)
        {
            throw new NotImplementedException();
        }

        public int Add(LocalizationData localizationData)
        {
            _db.LocalizationDatas.Add(localizationData);
            _db.SaveChanges();
            // Id is read only after SaveChanges because the save writes the generated key back
            // into this same object. Read any earlier, it would still hold the unsaved value.
            return localizationData.Id;
        }

        public bool Delete(LocalizationData localizationData)
        {
            throw new NotImplementedException();
        }

        public bool Update(LocalizationData localizationData)
        {
            throw new NotImplementedException();
        }
    }
}
