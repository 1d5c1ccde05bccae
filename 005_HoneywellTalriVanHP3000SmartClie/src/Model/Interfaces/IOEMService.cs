/*
 * Declares OEM lookup and maintenance, plus listings of OEM product groups, parameter offsets and
 * the products mapped to an OEM.
 */
using System.Collections.Generic;
namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    public interface IOEMService
    {
        List<OEMDetail> GetAllOEMs();
        List<OEMProductGroup> GetAllOEMProductGroups();
        List<OEMProductGroupParameterOffset> GetAllOEMProductGroupParameterOffsets();
        OEM GetOEM(int OEMId);
        /// <summary>
        /// Add and Update pass the product ids as one string beside the OEM rather than as a
        /// collection.
        /// </summary>
        bool Add(OEM oem, string productIds);
        bool Delete(OEMDetail oem);
        bool Update(OEM oem, string productIds);
        List<OEMProductDetail> GetMappedProductForOEM(int OemId);
        bool UpdateOEMProductAliasDetails(string oemProductDtls);
    }
}
