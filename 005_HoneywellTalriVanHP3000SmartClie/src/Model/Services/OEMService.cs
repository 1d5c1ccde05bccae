/*
 * Exposes OEM records through the Entity Framework context inherited from ServiceBase, with each
 * method calling one context function. Reads are copied into lists with ToList, so the query runs
 * before the method returns. Add and Update pass the same fields to AddUpdateOEM and then save
 * changes.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    public class OEMService : ServiceBase, IOEMService
    {
        #region IOEMService overrides

        public List<OEMDetail> GetAllOEMs()
        {
            return _db.GetAllOEMs().ToList();
        }

        public List<OEMProductGroup> GetAllOEMProductGroups()
        {
           return _db.GetAllOEMProductGroups().ToList();
        }    
        
        public List<OEMProductGroupParameterOffset> GetAllOEMProductGroupParameterOffsets()
        {
            return _db.GetAllOEMProductGroupParameterOffsets().ToList();
        }

        public Model.OEM GetOEM(int OEMId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns true once the call completes; a failure throws instead of returning false.
        /// </summary>
        public bool Add(OEM oem, string productIds)
        {
            _db.AddUpdateOEM(oem.Id, oem.Name, oem.VersionText, oem.ImageData, oem.SplashScreenFileName, productIds, oem.CreatedBy);
            _db.SaveChanges();

            return true;
        }

        public bool Delete(OEMDetail oemDetail)
        {
            _db.p_Del_OEM(oemDetail.Id, new Guid("190DFCB9-A6B2-4413-B0C7-09C33668A1E9"));
            return true;
        }


        public bool Update(OEM oem, string productIds)
        {
            _db.AddUpdateOEM(oem.Id, oem.Name, oem.VersionText, oem.ImageData, oem.SplashScreenFileName, productIds, oem.CreatedBy);
            _db.SaveChanges();
            return true;
        }

        /// <summary>
        /// Lists the products already mapped to the given OEM.
        /// </summary>
        public List<OEMProductDetail> GetMappedProductForOEM(int OEMId)
        {
            return _db.GetMppedProductsForOEM(OEMId).ToList();
        }

        /// <summary>
        /// The whole set of alias details travels as one string argument.
        /// </summary>
        public bool UpdateOEMProductAliasDetails(string oemProductDtls)
        {
            _db.Update_OEMProductAliasDetails(oemProductDtls);
            return true;
        }


        #endregion

    }
}
