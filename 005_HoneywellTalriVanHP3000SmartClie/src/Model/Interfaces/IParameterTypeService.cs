/*
 * Declares parameter type listing and lookup; Add and Update pass type option ids as one string.
 */
using System.Collections.Generic;
namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    public interface IParameterTypeService
    {
        List<ParameterType> GetAllParameterTypes();
        ParameterType GetParameterType(int parameterTypeId);
        void Add(ParameterType parameterType, string typeOptionIds);
        /// <summary>
        /// Delete names the type by id and also takes a user Guid; all three writes return void.
        /// </summary>
        void Delete(int parametetrTypeId, System.Guid userId);
        void Update(ParameterType parameterType, string typeOptionIds);
    }
}
