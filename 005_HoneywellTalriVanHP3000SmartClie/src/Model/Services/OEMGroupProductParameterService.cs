using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    /// <summary>
    /// Default value, accessibility level and visibility of the parameters of one OEM product group.
    /// </summary>
    public class OEMGroupProductParameterService : ServiceBase, IOEMGroupProductParameterService
    {
        public List<OEMProductGroupParameters_Dummy> GetAllParametersForSettingDefaults(int oemId, int productId, int groupId)
        {
            return _db.GetAllParametersForSettingDefaults(oemId, productId, groupId);
        }

        public bool UpdateOEMGroupProductParameterDefaultSettings(string parameterLevelSettingDtls)
        {
            _db.Update_OEMProductGroupParameterDefaultSettings(parameterLevelSettingDtls);
            return true;
        }

        public void UpdateOEMProductGroupParameter(int oemId, int productId, int groupId, int parameterId, int defaultValueId, int accessibilityLevelId, bool isVisible)
        {
            throw new NotImplementedException();
        }
    }
}
