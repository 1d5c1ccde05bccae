using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System.Collections.Generic;
using System.Xml.Linq;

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

        /// <summary>
        /// One row of the grid's save: the same OGPPLS element, sent alone.
        /// </summary>
        public void UpdateOEMProductGroupParameter(int oemId, int productId, int groupId, int parameterId, int defaultValueId, int accessibilityLevelId, bool isVisible)
        {
            UpdateOEMGroupProductParameterDefaultSettings(new XElement("OGPPLSDtls", new XElement("OGPPLS",
                new XAttribute("OemId", oemId), new XAttribute("GrpId", groupId), new XAttribute("PrdId", productId), new XAttribute("ParaId", parameterId),
                new XAttribute("DValId", defaultValueId), new XAttribute("ALId", accessibilityLevelId), new XAttribute("Visiblity", isVisible ? "1" : "0"))).ToString());
        }
    }
}
