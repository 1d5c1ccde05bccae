/*
 * Declares how default settings are read and written for parameters scoped by OEM, product and
 * group.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    using System.Collections.Generic;

    public interface IOEMGroupProductParameterService
    {
        List<OEMProductGroupParameters_Dummy> GetAllParametersForSettingDefaults(int oemId, int productId, int groupId);

        /// <summary>
        /// Takes every setting as one string, whereas the method below updates a single parameter
        /// through separate ids and returns nothing.
        /// </summary>
        bool UpdateOEMGroupProductParameterDefaultSettings(string parameterLevelSettingDtls); 
        void UpdateOEMProductGroupParameter(int oemId, int productId, int groupId, int parameterId, int defaultValueId, int accessibilityLevelId, bool isVisible);
    }
}
