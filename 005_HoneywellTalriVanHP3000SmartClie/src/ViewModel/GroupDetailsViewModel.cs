/*
 * Backs a popup dialog that creates or edits a group and picks its members, which are other groups
 * (IsParameter 0) and parameters (IsParameter 1). The constructor loads group types, candidates
 * and current members from the group service, using the selected group's id or -1, and copies the
 * group's fields in edit mode. Commands move items between the candidate and member lists and
 * reorder members, while search texts and kind checkboxes rebuild the shown lists. A mapped search
 * swaps the shown member list for a filtered copy, so each command also updates the full list
 * _selectedGroupParameterList. OK turns that full list into two comma-separated id strings, passes
 * them with the group to the service and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// The _mainViewModel and _window used by Save and Cancel come from the base class, which
    /// receives them from the constructor.
    /// </summary>
    public class GroupDetailsViewModel : PopupWindowViewModelBase
    {
        #region Properties
        /// <summary>
        /// Filled once in the constructor and exposed read-only through GroupTypesList; edit mode
        /// looks up the group's type in it by id.
        /// </summary>
        private List<GroupType> _groupTypesList;
        /// <summary>
        /// Full member list in display order, which Save reads; FilteredMappedGroupAndParameterList
        /// is either this same instance or a filtered copy of it.
        /// </summary>
        private ObservableCollection<GroupsAndParameter> _selectedGroupParameterList;
        private List<ParameterDetail> _allParameterList;
       
        #region Private Variables
        /// <summary>
        /// Parent list view model; supplies SelectedGroup, IsInEditMode and the shared GroupList.
        /// </summary>
        private GroupViewModel _groupViewModel;      
        /// <summary>
        /// Created in the constructor and used both to load candidates and members and to save the
        /// group.
        /// </summary>
        private IGroupService _groupService;
        /// <summary>
        /// The group being edited, set in the constructor only in edit mode and null otherwise; the
        /// candidate reload uses its id, or -1 when it is null.
        /// </summary>
        private GroupDetail _selectedGroup;
        /// <summary>
        /// Current item in the member list, read by the remove and move up/down commands.
        /// </summary>
        private GroupsAndParameter _selectedGroupParameter;
        private GroupType _selectedGroupType;
        /// <summary>
        /// Current item in the candidate list, read by MoveToSelectedParameter.
        /// </summary>
        private GroupsAndParameter _selectedParameter;
        #endregion

        #region SEARCH PARAMATERES
        /// <summary>
        /// Matched against each member's Name, ignoring case in the current culture, by
        /// FilterMappedGroupparmeterList.
        /// </summary>
        private string _searchMappedGroupParametersText;
        /// <summary>
        /// Starts as the same instance as _selectedGroupParameterList; commands compare references
        /// to tell whether a mapped search has replaced it with a copy.
        /// </summary>
        private ObservableCollection<GroupsAndParameter> _filteredMappedGroupAndParameterList;
        /// <summary>
        /// Candidates shown in the dialog, rebuilt from the service each time a candidate filter
        /// changes.
        /// </summary>
        private ObservableCollection<GroupsAndParameter> _filteredNotMappedGroupAndParameterList;
        private RelayCommand _okCommand;
        private RelayCommand _cancelCommand;
        private string _additionalData;
        private string _groupHeader;
        private string _groupName;
        /// <summary>
        /// Starts empty, so a change to the kind checkboxes alone still matches every name, because
        /// IndexOf finds an empty string at index 0.
        /// </summary>
        private string _searchNotMappedGroupParametersText = string.Empty;
        /// <summary>
        /// Both kind checkboxes start checked, so both groups and parameters are listed as
        /// candidates.
        /// </summary>
        private bool _showGroups = true;
        private bool _showParameters = true;

        /// <summary>
        /// Gets/Set the FilteredMappedGroupAndParameterList
        /// </summary>
        public ObservableCollection<GroupsAndParameter> FilteredMappedGroupAndParameterList
        {
            get
            {
                return _filteredMappedGroupAndParameterList;
            }
            set
            {
                // Reference comparison: assigning the same collection again raises no
                // notification.
                if (_filteredMappedGroupAndParameterList == value)
                {
                    return;
                }

                _filteredMappedGroupAndParameterList = value;
                RaisePropertyChanged("FilteredSelectedGroupAndParameterList");
            }
        }

        /// <summary>
        /// Gets/Set the FilteredNotMappedGroupAndParameterList
        /// </summary>
        public ObservableCollection<GroupsAndParameter> FilteredNotMappedGroupAndParameterList
        {
            get
            {
                return _filteredNotMappedGroupAndParameterList;
            }
            set
            {
                if (_filteredNotMappedGroupAndParameterList == value)
                {
                    return;
                }

                _filteredNotMappedGroupAndParameterList = value;
                RaisePropertyChanged("FilteredNotMappedGroupAndParameterList");
                RaisePropertyChanged("AllParameterList");
            }
        }

        /// <summary>
        ///  Gets/Set the SearchMappedGroupParametersText
        /// </summary>
        public string SearchMappedGroupParametersText
        {
            get { return _searchMappedGroupParametersText; }
            set
            {
                if (_searchMappedGroupParametersText == value)
                {
                    return;
                }

                _searchMappedGroupParametersText = value;
                RaisePropertyChanged("SearchMappedGroupParametersText");
                // Every new search text rebuilds the shown member list from the full member list
                // at once.
                FilterMappedGroupparmeterList();
            }
        }

        /// <summary>
        ///  Gets/Set the SearchNotMappedGroupParametersText
        /// </summary>
        public string SearchNotMappedGroupParametersText
        {
            get { return _searchNotMappedGroupParametersText; }
            set
            {
                if (_searchNotMappedGroupParametersText == value)
                {
                    return;
                }

                _searchNotMappedGroupParametersText = value;
                RaisePropertyChanged("SearchNotMappedGroupParametersText");
                // Every new search text reloads and refilters the candidates, so earlier filtering
                // is not stacked.
                FilterNotMappedGroupparmeterList();
            }
        }
        #endregion

        #region Relay Commands

        /// <summary>
        /// Gets the MoveDownParameterCommand
        /// </summary>
        public RelayCommand MoveDownParameterCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards; the other commands follow the same pattern.
                return _moveDownParameterCommand ?? (_moveDownParameterCommand = new RelayCommand(MoveDownParameter));
            }
        }

        /// <summary>
        /// Gets the MoveUpParameterCommand
        /// </summary>
        public RelayCommand MoveUpParameterCommand
        {
            get { return _moveUpParameterCommand ?? (_moveUpParameterCommand = new RelayCommand(MoveUpParameter)); }
        }

        /// <summary>
        /// Gets the MoveToSelectedParameterCommand
        /// </summary>
        public RelayCommand MoveToSelectedParameterCommand
        {
            get
            {
                return _moveToSelectedParameterCommand ?? (_moveToSelectedParameterCommand = new RelayCommand(MoveToSelectedParameter));
            }
        }

        /// <summary>
        /// Gets the RemoveParameterCommand
        /// </summary>
        public RelayCommand RemoveParameterCommand
        {
            get
            {
                return _removeParameterCommand ?? (_removeParameterCommand = new RelayCommand(RemoveParameter));
            }
        }

        /// <summary>
        /// Backing fields for the lazily created commands above; they stay null until the view
        /// first reads each property.
        /// </summary>
        private RelayCommand _removeParameterCommand;
        private RelayCommand _moveToSelectedParameterCommand;
        private RelayCommand _moveDownParameterCommand;
        private RelayCommand _moveUpParameterCommand;

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets/Set the GroupHeader
        /// </summary>
        public string GroupHeader
        {
            get { return _groupHeader; }
            set
            {
                _groupHeader = value;
                RaisePropertyChanged("GroupHeader");
            }
        }

        /// <summary>
        /// Gets/Set the Group Name
        /// </summary>
        public string GroupName
        {
            get { return _groupName; }
            set
            {
                _groupName = value;
                RaisePropertyChanged("GroupName");
            }
        }

        /// <summary>
        /// Gets/Set the AdditionalData
        /// </summary>
        public string AdditionalData
        {
            get { return _additionalData; }
            set
            {
                _additionalData = value;
                RaisePropertyChanged("AdditionalData");
            }
        }

        /// <summary>
        /// When checked, candidates of kind 0 (groups) pass the kind filter; any change reloads the
        /// candidate list.
        /// </summary>
        public bool ShowGroups
        {
            get { return _showGroups; }
            set
            {
                if (_showGroups == value)
                {
                    return;
                }

                _showGroups = value;
                RaisePropertyChanged("ShowGroups");
                FilterNotMappedGroupparmeterList();
            }
        }

        /// <summary>
        /// When checked, candidates of kind 1 (parameters) pass the kind filter; any change reloads
        /// the candidate list.
        /// </summary>
        public bool ShowParameters
        {
            get { return _showParameters; }
            set
            {
                if (_showParameters == value)
                {
                    return;
                }

                _showParameters = value;
                RaisePropertyChanged("ShowParameters");
                FilterNotMappedGroupparmeterList();
            }
        }

        #endregion
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the GroupDetailsViewModel class.
        /// </summary>
        public GroupDetailsViewModel(MainViewModel mainViewModel, MetroWindow window, GroupViewModel groupViewModel)
            : base(mainViewModel, window)
        {
            IParameterService parameterService = new ParameterService();
            _groupViewModel = groupViewModel;
            _groupService = new GroupService();
            _groupTypesList = _groupService.GetAllGroupTypes();

            // -1 is used when no group is selected, as in create mode, for both service lookups
            // below.
            int groupId = _groupViewModel.SelectedGroup != null ? _groupViewModel.SelectedGroup.Id : -1;

            // Only the filtered candidate list is kept; later filters fetch the full candidates
            // again from the service instead of from a stored copy.
            FilteredNotMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(_groupService.GetNotMppedGroupsAndParametersForGroup(groupId).ToList());
            _selectedGroupParameterList = new ObservableCollection<GroupsAndParameter>(_groupService.GetMppedGroupsAndParametersForGroup(groupId).ToList());
            // Shares the instance, so until a mapped search runs, a single Add, Remove or Move
            // changes both views of the members.
            FilteredMappedGroupAndParameterList = _selectedGroupParameterList;

            // Edit mode requires groupViewModel.SelectedGroup to be set, since its fields are read
            // without a null check.
            if (_groupViewModel.IsInEditMode)
            {
                _selectedGroup = groupViewModel.SelectedGroup;
                GroupName = _selectedGroup.Name;
                GroupHeader = _selectedGroup.Header;
                // Gives null when no loaded type has the group's GroupTypeId; Save then returns
                // without saving until a type is picked.
                SelectedGroupType = GroupTypesList.Where(g => g.Id == groupViewModel.SelectedGroup.GroupTypeId).FirstOrDefault();
                AdditionalData = _selectedGroup.AdditionalData;
            }
        }

        /// <summary>
        /// Move Selected Group/parameters to selected items list
        /// </summary>
        private void MoveToSelectedParameter()
        {
            if (SelectedParameter == null)
                return;
            // A fresh copy goes to the member list, and its kind is normalised, so any IsParameter
            // other than 1 becomes 0, a group.
            GroupsAndParameter groupAndParameter = new GroupsAndParameter();
            groupAndParameter.Id = SelectedParameter.Id;
            groupAndParameter.Name = SelectedParameter.Name;
            if (SelectedParameter.IsParameter == 1)
                groupAndParameter.IsParameter = 1;
            else
                groupAndParameter.IsParameter = 0;

            // Appended at the end, so a new member comes last in both display order and saved
            // order.
            FilteredMappedGroupAndParameterList.Add(groupAndParameter);
            // While a search shows a filtered copy, the full member list gets the item as well.
            if (FilteredMappedGroupAndParameterList != _selectedGroupParameterList)
                _selectedGroupParameterList.Add(groupAndParameter);

            // Removes by id and kind, not by reference, since the instance shown may differ from
            // the one selected; a group and a setting may share an id. If none match, Remove gets
            // null and the list is unchanged.
            FilteredNotMappedGroupAndParameterList.Remove(FilteredNotMappedGroupAndParameterList.Where(p => p.Id == SelectedParameter.Id && p.IsParameter == SelectedParameter.IsParameter).FirstOrDefault());
        }

        /// <summary>
        /// REMOVE Selected Group/parameters from selected items list
        /// </summary>
        private void RemoveParameter()
        {
            if (SelectedGroupParameter == null)
                return;
            // Copies the member with its kind unchanged; the copy becomes the new candidate.
            GroupsAndParameter groupAndParameter = new GroupsAndParameter();
            groupAndParameter.Id = SelectedGroupParameter.Id;
            groupAndParameter.Name = SelectedGroupParameter.Name;
            groupAndParameter.IsParameter = SelectedGroupParameter.IsParameter;

            // Removes by id and kind first, from the full member list and from the shown one, then
            // adds a copy to the candidates, so the member disappears even if the selected
            // instance is not the one in the list. When both lists are the same instance, the
            // second Remove finds nothing.
            _selectedGroupParameterList.Remove(FilteredMappedGroupAndParameterList.Where(p => p.Id == SelectedGroupParameter.Id && p.IsParameter == SelectedGroupParameter.IsParameter).FirstOrDefault());
            FilteredMappedGroupAndParameterList.Remove(FilteredMappedGroupAndParameterList.Where(p => p.Id == SelectedGroupParameter.Id && p.IsParameter == SelectedGroupParameter.IsParameter).FirstOrDefault());
            // Appended to the shown candidates without checking the current search text or kind
            // checkboxes; the next filter change applies them again.
            FilteredNotMappedGroupAndParameterList.Add(groupAndParameter);

        }

        /// <summary>
        /// SAVE BUTTON CLICKED
        /// </summary>
        private void Save_Click()
        {
            // The edited group is rebuilt from the dialog fields instead of changing the loaded
            // GroupDetail.
            Group group = new Group();
            string parameters = string.Empty;
            string groups = string.Empty;
            group.Name = GroupName;
            group.Header = GroupHeader;
            // A group type has to be chosen before saving; in create mode nothing sets one
            // beforehand, so OK does nothing until one is picked.
            if (SelectedGroupType == null)
                return;
            group.GroupTypeId = SelectedGroupType.Id;
            group.AdditionalData = AdditionalData;
            
            // Edit mode keeps the edited group's id; create mode uses -1, the same value used for
            // no group when loading.
            if (_groupViewModel.IsInEditMode)
                group.Id = SelectedGroup.Id;
            else
                group.Id = -1;

            // Splits all members, also those hidden by the search, by kind into two comma-separated
            // id lists in display order, e.g. settings 7 and 9 with group 4 give "7,9" and "4".
            // Items whose kind is neither 0 nor 1 are left out of both.
            for (int i = 0; i < _selectedGroupParameterList.Count(); i++)
            {
                if (_selectedGroupParameterList[i].IsParameter == 1)
                    parameters = parameters + _selectedGroupParameterList[i].Id.ToString() + ",";
                else if (_selectedGroupParameterList[i].IsParameter == 0)
                    groups = groups + _selectedGroupParameterList[i].Id.ToString() + ",";
            }
            // Drops the trailing comma, e.g. "7,9," becomes "7,9"; with no items of a kind the
            // string stays empty and is passed on that way.
            if (parameters.Length > 0)
            {
                parameters = parameters.Remove(parameters.LastIndexOf(","));
            }
            if (groups.Length > 0)
                groups = groups.Remove(groups.LastIndexOf(","));
            // Name, header, type, additional data and both id lists are saved through one service
            // call.
            _groupService.AddUpdateGroupandMapGroupNParameter(group, parameters, groups);

            // The message is started asynchronously and not awaited, so the window closes right
            // after it is started.
            MessageBoxHelper.ShowLocalizedMessageAsync(_mainViewModel.Window, "S_Info", "S_Add_Success");
            _window.Close();
        }

        private void Cancel_Click()
        {
            // Closes without calling the service, so moves and edits made in the dialog are not
            // stored.
            _window.Close();
        }

        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(Cancel_Click));
            }
        }


        /// <summary>
        /// Gets the OkCommand.
        /// </summary>
        public RelayCommand OkCommand
        {
            get
            {
                return _okCommand ?? (_okCommand = new RelayCommand(Save_Click));
            }
        }

        /// <summary>
        /// Gets/Set the SelectedGroupParameterList
        /// </summary>
        public ObservableCollection<GroupsAndParameter> SelectedGroupParameterList
        {
            get
            {
                return _selectedGroupParameterList;
            }
            set
            {
                // Replacing this reference does not change FilteredMappedGroupAndParameterList,
                // which may still point to the old collection.
                if (_selectedGroupParameterList == value)
                {
                    return;
                }

                _selectedGroupParameterList = value;
                RaisePropertyChanged("SelectedGroupParameterList");
            }
        }

        /// <summary>
        /// Gets/Set the SelectedGroupParameter
        /// </summary>
        public GroupsAndParameter SelectedGroupParameter
        {
            get
            {
                return _selectedGroupParameter;
            }

            set
            {
                if (_selectedGroupParameter == value)
                {
                    return;
                }

                _selectedGroupParameter = value;
                RaisePropertyChanged("SelectedGroupParameter");
            }
        }

        /// <summary>
        /// Gets/Set the AllParameterList
        /// </summary>
        public List<ParameterDetail> AllParameterList
        {
            get
            {
                return _allParameterList;
            }
            set
            {
                if (_allParameterList == value)
                {
                    return;
                }

                _allParameterList = value;
                RaisePropertyChanged("AllParameterList");
            }
        }

        /// <summary>
        /// Gets/Set the SelectedParameter
        /// </summary>
        public GroupsAndParameter SelectedParameter
        {
            get
            {
                return _selectedParameter;
            }
            set
            {
                if (_selectedParameter == value)
                {
                    return;
                }

                _selectedParameter = value;
                RaisePropertyChanged("SelectedParameter");
            }
        }

        #endregion

        /// <summary>
        /// Keeps the members whose Name contains the search text, ignoring case in the current
        /// culture, in member-list order.
        /// </summary>
        public void FilterMappedGroupparmeterList()
        {
            List<GroupsAndParameter> SelectedMatchedGroupAndParameterList = _selectedGroupParameterList.Where(p => p.Name.IndexOf(_searchMappedGroupParametersText, 0, StringComparison.CurrentCultureIgnoreCase) != -1).ToList();
            // Filtering replaces the shown list with a new collection, so after a search the shown
            // list is no longer the member list; items added, removed or moved afterwards change
            // the member list as well, and Save reads the member list.
            FilteredMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(SelectedMatchedGroupAndParameterList);
            RaisePropertyChanged("FilteredMappedGroupAndParameterList");
        }

        /// <summary>
        /// Rebuilds the candidates in three steps: reload from the service, apply the kind
        /// checkboxes, then apply the search text.
        /// </summary>
        public void FilterNotMappedGroupparmeterList()
        {
            // Holds the kinds allowed through: 0 when groups are shown, 1 when parameters are
            // shown.
            List<int> showFilters = new List<int>();


            // Reloads candidates from the service on every filter change: the saved candidates and
            // saved members, less the current members, so moves not yet saved are kept.
            int groupId = SelectedGroup != null ? SelectedGroup.Id : -1;
            // Saved candidates come first, followed by saved members that have been removed in
            // this dialog, so removed members show up again after their former fellow candidates.
            FilteredNotMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(_groupService.GetNotMppedGroupsAndParametersForGroup(groupId).Concat(_groupService.GetMppedGroupsAndParametersForGroup(groupId)).Where(p => !_selectedGroupParameterList.Any(m => m.Id == p.Id && m.IsParameter == p.IsParameter)).ToList());

            if (_showGroups)
                showFilters.Add(0);
            if (_showParameters)
                showFilters.Add(1);
           
            // With both checkboxes cleared the list is empty, and the else branch filters by name
            // only, so all kinds are shown rather than none.
            if (showFilters.Count > 0)
            {
                // Reads the reloaded list through the backing field, so the property is assigned
                // twice and each assignment raises its own notification.
                List<GroupsAndParameter> matchedGroupAndParameterList = _filteredNotMappedGroupAndParameterList.Where(p => p.Name.IndexOf(_searchNotMappedGroupParametersText, 0, StringComparison.CurrentCultureIgnoreCase) != -1 && showFilters.Contains(p.IsParameter)).ToList();
                FilteredNotMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(matchedGroupAndParameterList);
            }
            else
            {
                // Only this branch lets through items whose kind is neither 0 nor 1.
                List<GroupsAndParameter> matchedGroupAndParameterList = _filteredNotMappedGroupAndParameterList.Where(p => p.Name.IndexOf(_searchNotMappedGroupParametersText, 0, StringComparison.CurrentCultureIgnoreCase) != -1).ToList();
                FilteredNotMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(matchedGroupAndParameterList);
            }
            RaisePropertyChanged("FilteredNotMappedGroupAndParameterList");
            RaisePropertyChanged("AllParameterList");
        }

        #region PUBLIC_PROPERTIES
        /// <summary>
        /// Gets  the GroupTypesList
        /// </summary>
        public List<GroupType> GroupTypesList
        {
            get
            {
                return _groupTypesList;
            }
        }

        /// <summary>
        /// Gets/Set the SelectedGroupType
        /// </summary>
        public GroupType SelectedGroupType
        {
            get
            {
                return _selectedGroupType;
            }
            set
            {
                if (_selectedGroupType == value)
                {
                    return;
                }

                _selectedGroupType = value;
                RaisePropertyChanged("SelectedGroupType");
            }
        }

        /// <summary>
        /// Gets  the GroupList as Existing GroupViewModel List
        /// </summary>
        public ObservableCollection<GroupDetail> GroupList
        {
            get
            {
                // Returns the parent view model's own collection rather than a copy, so changes to
                // it are shared with the parent.
                return _groupViewModel.GroupList;
            }
        }

        /// <summary>
        /// Gets/Set the SelectedGroup
        /// </summary>
        public GroupDetail SelectedGroup
        {
            get
            {
                return _selectedGroup;
            }
            set
            {
                if (_selectedGroup == value)
                {
                    return;
                }

                _selectedGroup = value;
                RaisePropertyChanged("SelectedGroup");
            }
        }
        #endregion
        /// <summary>
        /// Moves the selected member one place up in the shown list, and under a search also in the
        /// full list, so the saved order follows.
        /// </summary>
        private void MoveUpParameter()
        {
            if (this.SelectedGroupParameter != null)
            {
                // Found by reference; -1 (not shown) and 0 (already first) both fail the check
                // below and nothing moves.
                int index = FilteredMappedGroupAndParameterList.IndexOf(this.SelectedGroupParameter);
                if (index > 0)
                {
                    // Example: full [A,B,C,D], search shows [B,D], D selected at 1; the shown list
                    // becomes [D,B], the neighbour B is now at 1, and the full list moves D from 3
                    // to B's slot 1, giving [A,D,B,C].
                    FilteredMappedGroupAndParameterList.Move(index, index - 1);
                    // Under a search the full member list takes the same step past the neighbour.
                    if (FilteredMappedGroupAndParameterList != _selectedGroupParameterList)
                        _selectedGroupParameterList.Move(_selectedGroupParameterList.IndexOf(SelectedGroupParameter), _selectedGroupParameterList.IndexOf(FilteredMappedGroupAndParameterList[index]));
                }
            }
        }

        /// <summary>
        /// Moves the selected member one place down in the shown list, and under a search also in
        /// the full list; a member that is last or not shown stays put.
        /// </summary>
        private void MoveDownParameter()
        {
            if (this.SelectedGroupParameter != null)
            {
                int index = FilteredMappedGroupAndParameterList.IndexOf(this.SelectedGroupParameter);
                if (index >= 0 && index < FilteredMappedGroupAndParameterList.Count - 1)
                {
                    // Example: full [A,B,C,D], search shows [A,C], A selected at 0; the shown list
                    // becomes [C,A], the neighbour C is now at 0, and the full list moves A from 0
                    // to C's slot 2, giving [B,C,A,D].
                    FilteredMappedGroupAndParameterList.Move(index, index + 1);
                    // Under a search the full member list takes the same step past the neighbour.
                    if (FilteredMappedGroupAndParameterList != _selectedGroupParameterList)
                        _selectedGroupParameterList.Move(_selectedGroupParameterList.IndexOf(SelectedGroupParameter), _selectedGroupParameterList.IndexOf(FilteredMappedGroupAndParameterList[index]));
                }
            }
        }
    }
}
