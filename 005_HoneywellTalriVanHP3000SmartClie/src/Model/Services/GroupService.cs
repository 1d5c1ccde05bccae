/*
 * Reads groups, group types, group parameters, child groups and OEM product child groups, adds and
 * deletes groups, and changes the group-to-parameter and group-to-group mappings, all through the
 * inherited data context. Most calls pass their arguments straight to a data-layer method. Add
 * instead inserts the entity through the Groups set and saves, while Delete goes through
 * DeleteGroup by id. AddGroupParameter, the mapping and removal calls, Add and Delete return true
 * once their call returns, so a failure reaches the caller only as an exception.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    /// <summary>
    /// Groups, their parameters and child groups. Id lists are comma-separated; Add inserts through
    /// the entity set.
    /// </summary>
    public class GroupService : ServiceBase, IGroupService
    {
        public List<GroupDetail> GetAllGroupsForGroupType(int groupTypeId)
        {
            return _db.GetAllGroupsForGroupType(groupTypeId);
        }

        public List<GroupDetail> GetAllGroups()
        {
            return _db.GetAllGroups();
        }

        public List<GroupType> GetAllGroupTypes()
        {
            return _db.GetAllGroupTypes();
        }

        public List<GroupParameterDetail> GetAllGroupParameters()
        {
            return _db.GetAllGroupParameters();
        }

        public List<ChildGroupDetail> GetAllChildGroups()
        {
            return _db.GetAllChildGroups();
        }

        public List<OEMProductGroup> GetAllOEMProductChildGroups(int groupId)
        {
            return _db.GetAllOEMProductChildGroups(groupId);
        }

        public List<GroupParameterDetail> GetParameters(int groupId)
        {
            throw new NotImplementedException();
        }

        public List<GroupsAndParameter> GetAllGroupsAndParameters(int productId)
        {
            throw new NotImplementedException();
        }

        public bool AddGroupParameter(int parameterId, int groupId, int parameterOrder)
        {
            _db.AddGroupParameter(parameterId, groupId, parameterOrder);
            return true;
        }

        /// <summary>
        /// The group's own fields and both id lists go out in one call, so saving the group and its
        /// mappings is a single data-layer step rather than separate steps here.
        /// </summary>
        public bool AddUpdateGroupandMapGroupNParameter(Group group, string parameterIds, string groupIds)
        {
            _db.AddUpdateGroupandMapGroupNParameter(group.Id, group.Name, group.Header, group.AdditionalData, group.GroupTypeId, parameterIds, groupIds);
            return true;
        }

        /// <summary>
        /// The argument order is the reverse of AddGroupParameter's: groupId comes first and
        /// parameterId second, which matches DeleteGroupParameter.
        /// </summary>
        public bool RemoveGroupParameter(int groupId, int parameterId)
        {
            _db.DeleteGroupParameter(groupId, parameterId);
            return true;
        }

        public List<GroupsAndParameter> GetMppedGroupsAndParametersForGroup(int groupId)
        {
            return _db.GetMppedGroupsAndParametersForGroup(groupId);
        }

        public List<GroupsAndParameter> GetNotMppedGroupsAndParametersForGroup(int groupId)
        {
            return _db.GetNotMppedGroupsAndParametersForGroup(groupId);
        }

        /// <summary>
        /// SaveChanges commits this insert together with any other change already pending on the
        /// same context.
        /// </summary>
        public bool Add(Group group)
        {
            _db.Groups.Add(group);
            _db.SaveChanges();
            return true;
        }

        public bool Delete(GroupDetail groupDetail)
        {
            _db.DeleteGroup(groupDetail.Id);
            return true;
        }

        public bool Update(GroupDetail groupDetail)
        {
            throw new NotImplementedException();
        }
    }
}
