using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using System;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    /// <summary>
    /// Interface for MemoryMap service entity
    /// </summary>
    public interface IMemoryMapOffset
    {
        /// <summary>
        /// To Get all memory maps
        /// </summary>
        /// <returns>List of MemoryMaps</returns>
        List<MemoryMap> GetAllMemoryMaps();

        /// <summary>
        /// To Get all MemoryMap Group And Parameters by memory map Id
        /// </summary>
        /// <param name="memoryMapId">Memory Map Id as input</param>
        /// <returns>List of MemoryMap Groups and Parameters</returns>
        List<MemoryMapParameters_Dummy> GetAllMemoryMapGroupsAndParameters(int memoryMapId);

        /// <summary>
        /// To Add memory map group and parameter details
        /// </summary>
        /// <param name="memoryMapDtls">Value contains string of groupIds and parameterIds</param>
        /// <returns>true / false</returns>
        bool AddMemoryMapGroupandParameterDtls(string memoryMapDtls);

        /// <summary>
        /// To Get Not Mapped Groups And Parameters for memory map Id
        /// </summary>
        /// <param name="memoryMapId">Value contains memory map Id</param>
        /// <returns>List of Groups And Parameters</returns>
        List<GroupsAndParameter> GetNotMappedGroupNParameterForMemoryMap(int memoryMapId);

        /// <summary>
        /// To Get Mapped Groups And Parameters for memory map Id
        /// </summary>
        /// <param name="memoryMapId">Value contains memory map Id</param>
        /// <returns>List of Groups And Parameters</returns>
        List<GroupsAndParameter> GetMappedGroupNParameterForMemoryMap(int memoryMapId);

        /// <summary>
        /// To Add MemoryMap Configurations
        /// </summary>
        /// <param name="memoryMapId">Value contains memory map Id</param>
        /// <param name="parameterIds">Value contains string of parameter ids seperated by $</param>
        /// <param name="groupIds">Value contains string of group Ids seperated by $</param>
        /// <returns>true / false</returns>
        bool AddMemoryMapConfigurations(int memoryMapId, string parameterIds, string groupIds);
    }
}
