/*
 * Reads parameter type options through the inherited Entity Framework context. The two
 * GetAllParameterTypeOptions overloads return either every option or only the options of one
 * parameter type. Two further reads split a type's options into those already mapped to it and
 * those not yet mapped. Each result is materialized with ToList.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    public class ParameterTypeOptionService : ServiceBase, IParameterTypeOptionService
    {
        #region IParameterTypeOptionService overrides

        public List<ParameterTypeOptionDetail> GetAllParameterTypeOptions()
        {
            return _db.GetAllParameterTypeOptions().ToList();
        }

        public List<ParameterTypeOptionDetail> GetAllParameterTypeOptions(int parameterTypeId)
        {
            return _db.GetAllParameterTypeOptionsByParameterType(parameterTypeId).ToList();
        }

        public ParameterTypeOptionDetail GetParameterTypeOption(int OEMId)
        {
            throw new NotImplementedException();
        }

        public bool Add(ParameterTypeOption parameterTypeOption)
        {
            throw new NotImplementedException();
        }

        public bool Delete(ParameterTypeOption parameterTypeOption)
        {
            throw new NotImplementedException();
        }

        public bool Update(ParameterTypeOption parameterTypeOption)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Pairs with GetMppedOptionsForParameterType: this one lists the options still free for
        /// the type, and that one lists the options already attached.
        /// </summary>
        public List<TypeOptionDetail> GetNotMppedOptionsForParameterType(int parameterTypeId)
        {
            return _db.GetNotMppedOptionsForParameterType(parameterTypeId).ToList();
        }

        public List<ParameterTypeOptionDetail> GetMppedOptionsForParameterType(int parameterTypeId)
        {
            return _db.GetMppedOptionsForParameterType(parameterTypeId).ToList();
        }

        #endregion IParameterTypeOptionService overrides
    }
}
