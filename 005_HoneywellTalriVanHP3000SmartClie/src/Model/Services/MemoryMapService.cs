/*
 * Reads memory maps and, for one map, its configured, mapped and not-mapped groups and parameters,
 * and writes map configurations. Each method is a single call on the inherited data context. The
 * write calls forward their string arguments unchanged, so the data layer alone sets their format.
 * They return true whenever that call returns without an exception.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    /// <summary>
    /// Groups and parameters configured on a memory map and their EEPROM offsets. Id lists are
    /// comma-separated.
    /// </summary>
    public class MemoryMapService : ServiceBase, IMemoryMapOffset
    {
        public List<MemoryMap> GetAllMemoryMaps()
        {
            return _db.GetAllMemoryMaps();
        }

        public List<MemoryMapParameters_Dummy> GetAllMemoryMapGroupsAndParameters(int memoryMapId)
        {
            return _db.GetAllMemoryMapGroupsAndParameters(memoryMapId);
        }

        public bool AddMemoryMapGroupandParameterDtls(string memoryMapDtls)
        {
            _db.AddMemoryMapGroupandParameterDtls(memoryMapDtls);
            return true;
        }

        public List<GroupsAndParameter> GetNotMappedGroupNParameterForMemoryMap(int memoryMapId)
        {
            return _db.GetNotMappedGroupNParameterForMemoryMap(memoryMapId);
        }

        public List<GroupsAndParameter> GetMappedGroupNParameterForMemoryMap(int memoryMapId)
        {
            return _db.GetMappedGroupNParameterForMemoryMap(memoryMapId);
        }

        public bool AddMemoryMapConfigurations(int memoryMapId, string parameterIds, string groupIds)
        {
            // parameterIds and groupIds travel as two separate lists for the same memoryMapId.
            _db.AddMemoryMapConfigurations(memoryMapId, parameterIds, groupIds);
            return true;
        }
    }
}
