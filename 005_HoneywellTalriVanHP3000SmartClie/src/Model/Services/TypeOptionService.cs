/*
 * Reads and writes type options through the inherited Entity Framework context. Add and Update
 * make the same Add_Update_TypeOption call with the option's own Id, name, data, value and
 * creator, and return true once it completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    public class TypeOptionService : ServiceBase, ITypeOptionService
    {
        /// <summary>
        /// Materialized with ToList, so the query runs before the method returns.
        /// </summary>
        public List<TypeOptionDetail> GetAllTypeOptions()
        {
            return _db.GetAllTypeOptions().ToList();
        }

        public TypeOption GetTypeOption(int typeOptionId)
        {
            throw new NotImplementedException();
        }

        public bool Add(TypeOptionDetail typeOption)
        {
			_db.Add_Update_TypeOption(typeOption.Id, typeOption.Name, typeOption.Data, typeOption.OptionValue, typeOption.CreatedBy);
            return true;
        }

        public bool Delete(TypeOption typeOption)
        {
            throw new NotImplementedException();
        }

        public bool Update(TypeOptionDetail typeOption)
        {
			_db.Add_Update_TypeOption(typeOption.Id, typeOption.Name, typeOption.Data, typeOption.OptionValue, typeOption.CreatedBy);
            return true;
        }
    }
}
