/*
 * Reads and writes parameter records through the inherited Entity Framework context, one context
 * function per method. List reads are materialized with ToList before returning. Add and Update
 * both go through AddUpdateParameter and differ only in the id they pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System.Data.Entity.Core.Objects;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    public class ParameterService : ServiceBase, IParameterService
    {
        #region IParameterService Implementation

        public List<ParameterDetail> GetAllParameters()
        {
            return _db.GetAllParameters().ToList();
        }

		public List<ProductParameterDetail> GetAllProductParameters()
		{
			return _db.GetAllProductParameters().ToList();
		}

        /// <summary>
        /// This overload narrows the list to the parameters of one product.
        /// </summary>
        public List<ParameterDetail> GetAllParameters(int productId)
        {
            return _db.GetAllParametersForProduct(productId).ToList();
        }

        public ParameterDetail GetParameter(int parameterId)
        {
            throw new NotImplementedException();
        }

        public bool Add(ParameterDetail parameterDetail)
        {
            // Add passes 0 as the id where Update passes the parameter's own Id; every other
            // argument is the same.
            _db.AddUpdateParameter(0, parameterDetail.Name, parameterDetail.Heading, parameterDetail.IsAsset, parameterDetail.IsShared, parameterDetail.MenuId, parameterDetail.ParameterTypeId, parameterDetail.HelpText, parameterDetail.DefaultValueId, parameterDetail.Length, parameterDetail.CreatedBy);
            return true;
        }

        public bool Delete(Parameter parameter)
        {
            throw new NotImplementedException();
        }

        public bool Update(ParameterDetail parameterDetail)
        {
			_db.AddUpdateParameter(parameterDetail.Id, parameterDetail.Name, parameterDetail.Heading, parameterDetail.IsAsset, parameterDetail.IsShared, parameterDetail.MenuId, parameterDetail.ParameterTypeId, parameterDetail.HelpText, parameterDetail.DefaultValueId, parameterDetail.Length, parameterDetail.CreatedBy);
            return true;
        }

        public List<OEMProductGroupParameter> GetAllOEMProductGroupParameter()
        {
            return _db.GetAllOEMProductGroupParameters().ToList();
        }


        /// <summary>
        /// Runs the context's port routine with no arguments and returns nothing to the caller.
        /// </summary>
        public void RefreshOEMProductGroupParameters()
        {

            _db.PortDataTo_OEMProductGroupParameters();
        }


		public List<Parameters_Dummy> GetAllParametersForSettingDefaults()
		{
			return _db.GetAllParametersForSettingDefaults().ToList();
		}


		/// <summary>
		/// All default settings travel as one string argument; the method returns true once the
		/// call completes, and a failure throws instead.
		/// </summary>
		public bool UpdateParameterDefaultSettings(string parameterLevelSettingDtls)
		{
			_db.Add_Update_ParameterDefaultSettings(parameterLevelSettingDtls);
			return true;
		}


        #endregion
    }
}
