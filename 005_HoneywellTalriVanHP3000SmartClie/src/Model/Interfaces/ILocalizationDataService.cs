using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    /// <summary>
    /// Interface for Localization data entity
    /// </summary>
    public interface ILocalizationDataService
    {
        /// <summary>
        /// To Get all the Localization data
        /// </summary>
        /// <returns>List of Localization data</returns>
        List<LocalizationData> GetAllLocalizationData();

        /// <summary>
        /// To Get particular Localization data by Id
        /// </summary>
        /// <param name="localizationDataId">Value contains Localization data Id</param>
        /// <returns>Localization Detail Details</returns>
        LocalizationData GetLocalizationData(int localizationDataId);

        /// <summary>
        /// To Add Localization Data
        /// </summary>
        /// <param name="localizationData">Value contains Localization Data</param>
        /// <returns>Id of added Localization Data</returns>
        int Add(LocalizationData localizationData);

        /// <summary>
        /// To Delete Localization Data
        /// </summary>
        /// <param name="localizationData">Value contains Localization data details</param>
        /// <returns>true / false</returns>
        bool Delete(LocalizationData localizationData);

        /// <summary>
        /// To Update Localization data
        /// </summary>
        /// <param name="localizationData">Value contains Localization data details</param>
        /// <returns>true / false</returns>
        bool Update(LocalizationData localizationData);

    }
}
