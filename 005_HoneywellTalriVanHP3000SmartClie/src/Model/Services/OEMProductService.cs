/*
 * Lists OEM products through the data context's GetAllOEMProducts call and inserts new OEM product
 * rows by adding to the OEMProducts set and saving. Add returns true once SaveChanges returns, so
 * a failed save surfaces as an exception and never as false.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    /// <summary>
    /// Add inserts through the entity set, like ProductService.Add.
    /// </summary>
    public class OEMProductService : ServiceBase, IOEMProductService
    {
        public List<OEMProductDetail> GetAllOEMProduct()
        {
            // The list comes back exactly as the data layer builds it, with no filtering or
            // ordering here.
            return _db.GetAllOEMProducts();
        }

        public OEMProduct GetMenu(int oemProductId)
        {
            throw new NotImplementedException();
        }

        public bool Add(OEMProduct oemProduct)
        {
            _db.OEMProducts.Add(oemProduct);
            // SaveChanges commits this insert together with any other change already pending on
            // the same context.
            _db.SaveChanges();
            return true;
        }

        public bool Delete(OEMProduct oemProduct)
        {
            throw new NotImplementedException();
        }

        public bool Update(OEMProduct oemProduct)
        {
            throw new NotImplementedException();
        }

        public bool PortDataTo_OEMProductGroupParameters()
        {
            throw new NotImplementedException();
        }

        public bool ClearExcelImportData()
        {
            throw new NotImplementedException();
        }

        public bool Import_MemoryMapData_SWP_PWP()
        {
            throw new NotImplementedException();
        }

        public bool Import_MemoryMapData_Channel()
        {
            throw new NotImplementedException();
        }

        public bool Import_MemoryMapData_Scenes()
        {
            throw new NotImplementedException();
        }

        public bool Import_MemoryMapData_UserOvrride_And_OutputCOnfig()
        {
            throw new NotImplementedException();
        }
    }
}
