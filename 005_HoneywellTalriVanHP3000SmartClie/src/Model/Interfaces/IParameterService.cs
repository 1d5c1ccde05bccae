/*
 * Declares parameter listing, lookup and maintenance, product and OEM group parameter listings,
 * and reading and writing default settings.
 */
using System.Collections.Generic;
namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    public interface IParameterService
    {
        List<ParameterDetail> GetAllParameters();
        ParameterDetail GetParameter(int parameterId);
        List<ProductParameterDetail> GetAllProductParameters();
        List<OEMProductGroupParameter> GetAllOEMProductGroupParameter();
        bool Add(ParameterDetail parameter);
        bool Delete(Parameter parameter);
        bool Update(ParameterDetail parameter);
        /// <summary>
        /// This overload narrows GetAllParameters to the parameters of one product id.
        /// </summary>
        List<ParameterDetail> GetAllParameters(int productId);
        List<Parameters_Dummy> GetAllParametersForSettingDefaults();
        /// <summary>
        /// Returns void, so unlike the bool methods here it gives callers no result to check.
        /// </summary>
        void RefreshOEMProductGroupParameters();
        /// <summary>
        /// The default settings arrive as one string, so the implementation sets its format.
        /// </summary>
        bool UpdateParameterDefaultSettings(string parameterLevelSettingDtls);
    }
}
