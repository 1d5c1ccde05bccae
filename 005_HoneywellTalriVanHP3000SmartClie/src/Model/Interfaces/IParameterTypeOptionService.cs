/*
 * Declares queries for type options that are mapped or not mapped to a parameter type, full
 * listings, a single lookup, and adding, deleting and updating mappings.
 */
using System.Collections.Generic;
namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    public interface IParameterTypeOptionService
    {
        /// <summary>
        /// The not-mapped query returns TypeOptionDetail items, while the mapped query returns
        /// ParameterTypeOptionDetail items, so the two lists differ in element type.
        /// </summary>
        List<TypeOptionDetail> GetNotMppedOptionsForParameterType(int parameterTypeId);
        List<ParameterTypeOptionDetail> GetMppedOptionsForParameterType(int parameterTypeId);
        List<ParameterTypeOptionDetail> GetAllParameterTypeOptions();
        List<ParameterTypeOptionDetail> GetAllParameterTypeOptions(int parameterTypeId);
        ParameterTypeOptionDetail GetParameterTypeOption(int OEMId);
        bool Add(ParameterTypeOption parameterTypeOption);
        bool Delete(ParameterTypeOption parameterTypeOption);
        bool Update(ParameterTypeOption parameterTypeOption);
    }
}
