using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    /// <summary>
    /// Interface for Group entity
    /// </summary>
    public interface IGroupService
    {
        /// <summary>
        /// To Get all groups based on GroupTypeID
        /// </summary>
        /// <param name="groupTypeId"> Value contains group type Id </param>
        /// <returns>List of Groups based on input </returns>
        List<GroupDetail> GetAllGroupsForGroupType(int groupTypeId);

        /// <summary>
        /// To Get all Groups
        /// </summary>
        /// <returns> List of Groups </returns>
        List<GroupDetail> GetAllGroups();

        /// <summary>
        /// To Get all Group Types
        /// </summary>
        /// <returns> List of Group Types </returns>
        List<GroupType> GetAllGroupTypes();
        
        /// <summary>
        /// To Get all Group Parameters
        /// </summary>
        /// <returns>List of GroupParameters </returns>
        List<GroupParameterDetail> GetAllGroupParameters();

        /// <summary>
        /// To Get all Child Groups 
        /// </summary>
        /// <returns>List of Child Groups </returns>
        List<ChildGroupDetail> GetAllChildGroups();

        /// <summary>
        /// To Get all OEM product child groups by GroupId
        /// </summary>
        /// <param name="groupId"> Value contains Group Id </param>
        /// <returns>List of OEM Product Group details</returns>
        List<OEMProductGroup> GetAllOEMProductChildGroups(int groupId);

        /// <summary>
        /// To Get Parameters based on Group Id
        /// </summary>
        /// <param name="groupId"> Value contains group Id </param>
        /// <returns>List of Group Parameter details</returns>
        List<GroupParameterDetail> GetParameters(int groupId);

        /// <summary>
        /// To get all the Groups and Parameters
        /// </summary>
        /// <param name="productId"> Value contains product Id </param>
        /// <returns>List of Groups and Parameters</returns>
        List<GroupsAndParameter> GetAllGroupsAndParameters(int productId);

        /// <summary>
        /// To add Group Parameters
        /// </summary>
        /// <param name="parameterId"> Value contains Parameter Id </param>
        /// <param name="groupId">Value contains Group Id</param>
        /// <param name="parameterOrder">Value contains Parameter order</param>
        /// <returns> true /false</returns>
        bool AddGroupParameter(int parameterId, int groupId,int parameterOrder);
        
        /// <summary>
        /// To Add and Update Group and Map Group and Parameter
        /// </summary>
        /// <param name="group">Value contains Group details</param>
        /// <param name="parameterIds">Value contains a string of parameters seperated by $</param>
        /// <param name="groupIds">Value contains group ids to be mapped to the group seperated by $</param>
        /// <returns>true / false</returns>
        bool AddUpdateGroupandMapGroupNParameter(Group group, string parameterIds, string groupIds);

        /// <summary>
        /// To remove group parameter by group id and parameter id
        /// </summary>
        /// <param name="groupId"> Value contains Group Id </param>
        /// <param name="parameterId">Value contains Parameter Id</param>
        /// <returns> true /false</returns>
        bool RemoveGroupParameter(int groupId, int parameterId);

        /// <summary>
        /// To get all Mapped groups and parameters based on Group Id
        /// </summary>
        /// <param name="groupId">Value contains Group Id</param>
        /// <returns>List of Groups And Parameters</returns>
        List<GroupsAndParameter> GetMppedGroupsAndParametersForGroup(int groupId);

        /// <summary>
        /// To get not mapped groupsandparameters for groups
        /// </summary>
        /// <param name="groupId">Value contains Group Id</param>
        /// <returns>List of Groups And Parameters</returns>
        List<GroupsAndParameter> GetNotMppedGroupsAndParametersForGroup(int groupId);

        /// <summary>
        /// To Add N Group
        /// </summary>
        /// <param name="group">Value contains Group Details</param>
        /// <returns>true / false</returns>
        bool Add(Group group);

        /// <summary>
        /// To Delete a Group
        /// </summary>
        /// <param name="groupDetail"> Value contains Group Details</param>
        /// <returns>true / false</returns>
        bool Delete(GroupDetail groupDetail);

        /// <summary>
        /// To Update a Group
        /// </summary>
        /// <param name="groupDetail"> Value contains Group Details</param>
        /// <returns>true / false</returns>
        bool Update(GroupDetail groupDetail);
    }
}
