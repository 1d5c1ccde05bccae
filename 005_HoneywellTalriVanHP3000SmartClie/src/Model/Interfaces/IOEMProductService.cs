/*
 * Declares OEM product create, read, update and delete calls, plus calls that clear memory map
 * import data, import it, and port it into OEM product group parameters.
 */
using System.Collections.Generic;
namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    public interface IOEMProductService
    {
        List<OEMProductDetail> GetAllOEMProduct();
        OEMProduct GetMenu(int oemProductId);
        bool Add(OEMProduct oemProduct);
        bool Delete(OEMProduct oemProduct);
        bool Update(OEMProduct oemProduct);
        bool PortDataTo_OEMProductGroupParameters();

        /// <summary>
        /// These clear and import calls take no arguments and report only a bool.
        /// </summary>
        bool ClearExcelImportData();
        bool Import_MemoryMapData_SWP_PWP();
        bool Import_MemoryMapData_Channel();
        bool Import_MemoryMapData_Scenes();
        bool Import_MemoryMapData_UserOvrride_And_OutputCOnfig();
    }
}
