/*
 * Manages parameter types through the inherited Entity Framework context. Add and Update make the
 * identical AddUpdateParameterType call, passing the type's own Id, name and ExcelId, the option
 * id string and the creator.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    public class ParameterTypeService : ServiceBase, IParameterTypeService
    {
        public List<Model.ParameterType> GetAllParameterTypes()
        {
            return _db.GetAllParameterTypes().ToList();
        }

		public Model.ParameterType GetParameterType(int parameterTypeId)
        {
            throw new NotImplementedException();
        }

        public void Add(ParameterType parameterType, string typeOptionIds)
        {
            _db.AddUpdateParameterType(parameterType.Id, parameterType.Name, parameterType.ExcelId, typeOptionIds, parameterType.CreatedBy);
        }

        /// <summary>
        /// Passes the caller-supplied user id along with the type id to the delete routine.
        /// </summary>
        public void Delete(int parametetrTypeId, Guid userId)
        {
            _db.DeleteParameterType(parametetrTypeId, userId);
        }

        public void Update(ParameterType parameterType, string typeOptionIds)
        {
            _db.AddUpdateParameterType(parameterType.Id, parameterType.Name, parameterType.ExcelId, typeOptionIds, parameterType.CreatedBy);
        }
    }
}
