/*
 * Lets the user pick a memory map and choose which groups and parameters it maps, by moving
 * entries between a not-mapped list and a mapped list and then saving. The constructor loads all
 * maps from MemoryMapService, selects the first and fills both lists, and SelectionChangedCommand
 * reloads them for a new selection, which drops moves not yet saved. Temp holds the full mapped
 * set. The visible mapped list is the same instance as Temp until the mapped search replaces it
 * with a filtered copy, so the move and remove commands keep both in step. The not-mapped list is
 * rebuilt from the service on each filter change, less whatever Temp holds, and OkCommand writes
 * Temp back as id strings.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
public class MemoryMapConfigViewModel : TabViewModelBase
{
    /// <summary>
    /// Maps from the service for the selector, assigned in the constructor.
    /// </summary>
    private List<MemoryMap> _memoryMapList;
    /// <summary>
    /// The mapped list the view shows. After a load it is the same instance as Temp; after the
    /// mapped search runs it is a filtered copy that holds Temp's objects.
    /// </summary>
    private ObservableCollection<GroupsAndParameter> _filteredMappedGroupAndParameterList;
    /// <summary>
    /// Full mapped set for the selected map, including moves not yet saved. Save_Click and the
    /// not-mapped filter read this list, not the visible one.
    /// </summary>
    private ObservableCollection<GroupsAndParameter> _filteredMappedGroupAndParameterListTemp;
    private ObservableCollection<GroupsAndParameter> _filteredNotMappedGroupAndParameterList;
    private string _searchMappedGroupParametersText;
    private MemoryMapService _memoryMapService;
    /// <summary>
    /// Selection in the not-mapped list, which MoveToSelectedParameterCommand moves across.
    /// </summary>
    private GroupsAndParameter _selectedParameter;
    /// <summary>
    /// Selection in the mapped list, which RemoveParameterCommand moves back.
    /// </summary>
    private GroupsAndParameter _selectedGroupParameter;
    private MemoryMap _selectedMermoryMap;
    private RelayCommand _selectionChangedCommand;
    private RelayCommand _removeParameterCommand;
    private RelayCommand _moveToSelectedParameterCommand;
    /// <summary>
    /// Each command is created on first read and reused after that, so bindings always get the same
    /// instance.
    /// </summary>
    public RelayCommand MoveToSelectedParameterCommand
    {
        get
        {
            return _moveToSelectedParameterCommand ?? (_moveToSelectedParameterCommand
                                  = new RelayCommand(MoveToSelectedParameter));
        }
    }
    public RelayCommand RemoveParameterCommand
    {
        get
        {
            return _removeParameterCommand ?? (_removeParameterCommand
                                  = new RelayCommand(RemoveParameter));
        }
    }
    /// <summary>
    /// Reloads both lists for the current SelectedMemoryMap; the SelectedMemoryMap setter itself
    /// loads nothing.
    /// </summary>
    public RelayCommand SelectionChangedCommand
    {
        get
        {
            return _selectionChangedCommand ?? (_selectionChangedCommand
                                  = new RelayCommand(LoadConfiguration));
        }
    }
    private RelayCommand _okCommand;

    public RelayCommand OkCommand
    {
        get
        {
            if (_okCommand == null)
            {
                _okCommand = new RelayCommand(Save_Click);
            }
            return _okCommand;
        }
    }
    private RelayCommand _cancelCommand;
    public List<MemoryMap> MemoryMapList
    {
        get { return _memoryMapList; }
        // Raises SelectedMemoryMap as well, so a binding on the selection is read again against
        // the new list.
        set
        {
            _memoryMapList = value;
            RaisePropertyChanged("MemoryMapList");
            RaisePropertyChanged("SelectedMemoryMap");
        }
    }
    public GroupsAndParameter SelectedParameter
    {
        get { return _selectedParameter; }
        set
        {
            if (_selectedParameter == value) { return; }
            _selectedParameter = value;
            RaisePropertyChanged("SelectedParameter");
        }
    }
    public ObservableCollection<GroupsAndParameter> FilteredMappedGroupAndParameterListTemp
    {
        get { return _filteredMappedGroupAndParameterListTemp; }
        set
        {
            if (_filteredMappedGroupAndParameterListTemp == value) { return; }
            _filteredMappedGroupAndParameterListTemp = value;
            RaisePropertyChanged("FilteredMappedGroupAndParameterListTemp");
        }
    }
    /// <summary>
    /// Both type filters start on, and changing either one reruns the not-mapped filter.
    /// </summary>
    private bool _showGroups = true;

    public bool ShowGroups
    {
        get { return _showGroups; }
        set
        {
            if (_showGroups == value) { return; }
            _showGroups = value;
            RaisePropertyChanged("ShowGroups"); 
            FilterNotMappedGroupNparmeterList();
        }
    }
    private bool _showParameters = true;
    public bool ShowParameters
    {
        get { return _showParameters; }
        set
        {
            if (_showParameters == value) { return; }
            _showParameters = value;
            RaisePropertyChanged("ShowParameters");
            FilterNotMappedGroupNparmeterList();
        }
    }

    public string SearchMappedGroupParametersText
    {
        get
        {
            return _searchMappedGroupParametersText;
        }
        set
        {
            if (_searchMappedGroupParametersText == value) return;
            _searchMappedGroupParametersText = value;
            RaisePropertyChanged("SearchMappedGroupParametersText");
            // Rebuilds the visible mapped list from Temp each time, so clearing the text brings
            // back every mapped entry.
            FilterMappedGroupNParmeterList();
        }
    }
    /// <summary>
    /// Starts empty, so the not-mapped filter matches every name until text is typed: IndexOf with
    /// an empty string returns 0.
    /// </summary>
    private string _searchNotMappedGroupParametersText = string.Empty;

    public string SearchNotMappedGroupParametersText
    {
        get
        {
            return _searchNotMappedGroupParametersText;
        }
        set
        {
            if (_searchNotMappedGroupParametersText == value) return;
            _searchNotMappedGroupParametersText = value;
            RaisePropertyChanged("SearchNotMappedGroupParametersText");
            FilterNotMappedGroupNparmeterList();
        }
    }
    public ObservableCollection<GroupsAndParameter> FilteredMappedGroupAndParameterList
    {
        get
        {
            return _filteredMappedGroupAndParameterList;
        }
        set
        {
            if (_filteredMappedGroupAndParameterList == value) return;
            _filteredMappedGroupAndParameterList = value;
            RaisePropertyChanged("FilteredMappedGroupAndParameterList");
        }
    }
    public ObservableCollection<GroupsAndParameter> FilteredNotMappedGroupAndParameterList
    {
        get
        {
            return _filteredNotMappedGroupAndParameterList;
        }
        set
        {
            if (_filteredNotMappedGroupAndParameterList == value) return;
            _filteredNotMappedGroupAndParameterList = value;
            RaisePropertyChanged("FilteredNotMappedGroupAndParameterList");
        }
    }
    public GroupsAndParameter SelectedGroupParameter
    {
        get { return _selectedGroupParameter; }
        set
        {
            if (_selectedGroupParameter == value) { return; }
            _selectedGroupParameter = value;
            RaisePropertyChanged("SelectedGroupParameter");
        }
    }
    public MemoryMap SelectedMemoryMap
    {
        get { return _selectedMermoryMap; }
        set
        {
            _selectedMermoryMap = value;
            RaisePropertyChanged("SelectedMemoryMap");
        }
    }

    public MemoryMapConfigViewModel(MainViewModel mainViewModel)
        : base(mainViewModel)
    {
        base.Header = "memory map configuration";
        _memoryMapService = new MemoryMapService();
        MemoryMapList = _memoryMapService.GetAllMemoryMaps();
        SelectedMemoryMap = MemoryMapList.FirstOrDefault();
        // With no maps the selection is null and id 0 goes to the service.
        LoadConfigurationDetails(SelectedMemoryMap?.Id ?? 0);
    }

    /// <summary>
    /// Replaces both lists with the service's saved state for the map and points Temp at the new
    /// mapped list. Moves not yet saved are dropped, and the current search texts are not applied
    /// again.
    /// </summary>
    private void LoadConfigurationDetails(int memoryMapId)
    {
        // Empties the old collections in place before the new ones are assigned, so anything still
        // holding them sees them empty.
        ClearList();
        FilteredMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(
                _memoryMapService.GetMappedGroupNParameterForMemoryMap(memoryMapId).ToList());
        FilteredNotMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(
            _memoryMapService.GetNotMappedGroupNParameterForMemoryMap(memoryMapId).ToList());
        // Shares the instance: until a mapped search runs, adds and removes on the visible list
        // are also changes to Temp.
        FilteredMappedGroupAndParameterListTemp = FilteredMappedGroupAndParameterList;
    }

    private void ClearList()
    {
        if (FilteredMappedGroupAndParameterList != null)
            FilteredMappedGroupAndParameterList.Clear();
        if (FilteredNotMappedGroupAndParameterList != null)
            FilteredNotMappedGroupAndParameterList.Clear();
        if (FilteredMappedGroupAndParameterListTemp != null)
            FilteredMappedGroupAndParameterListTemp.Clear();
    }

    /// <summary>
    /// Rebuilds the not-mapped list from the service on every call, from the selected map's saved
    /// not-mapped and mapped entries less the entries now in Temp, so moves not yet saved are kept.
    /// Then it keeps names that contain
    /// the search text (case-insensitive, current culture). With a type filter on, it also keeps
    /// only IsParameter 0 (group) and/or 1 (parameter). Example: text "temp" with only groups
    /// ticked keeps "TempGroup" and drops a parameter named "TempSensor".
    /// </summary>
    public void FilterNotMappedGroupNparmeterList()
    {
        var showFilters = new List<int>();
        // With no map selected, the service is queried with id 0.
        int memoryMapId = SelectedMemoryMap?.Id ?? 0;
        FilteredNotMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(_memoryMapService.GetNotMappedGroupNParameterForMemoryMap(memoryMapId).Concat(_memoryMapService.GetMappedGroupNParameterForMemoryMap(memoryMapId)).Where(p => !FilteredMappedGroupAndParameterListTemp.Any(m => m.Id == p.Id && m.IsParameter == p.IsParameter)).ToList());
        // IsParameter 0 marks a group and 1 marks a parameter.
        if (_showGroups) showFilters.Add(0);
        if (_showParameters) showFilters.Add(1);

        // With both type boxes cleared, the list falls back to the text filter alone, so it shows
        // groups and parameters rather than nothing.
        if (showFilters.Count > 0)
        {
            // Reads the backing field that the assignment above has just set.
            var b = _filteredNotMappedGroupAndParameterList.Where(p => p.Name.IndexOf(_searchNotMappedGroupParametersText, 0, StringComparison.CurrentCultureIgnoreCase) != -1 && showFilters.Contains(p.IsParameter)).ToList();
            FilteredNotMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(b);
        }
        else
        {
            var a = _filteredNotMappedGroupAndParameterList.Where(p => p.Name.IndexOf(_searchNotMappedGroupParametersText, 0, StringComparison.CurrentCultureIgnoreCase) != -1).ToList();
            FilteredNotMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(a);
        }

        RaisePropertyChanged("FilteredNotMappedGroupAndParameterList");
    }

    /// <summary>
    /// Resets the visible list to Temp, then replaces it with a new collection of the Temp entries
    /// whose names contain the mapped search text. The copy holds Temp's own objects, which
    /// RemoveParameter relies on. From then on the visible list and Temp are separate, so
    /// MoveToSelectedParameter adds to both.
    /// </summary>
    public void FilterMappedGroupNParmeterList()
    {
        FilteredMappedGroupAndParameterList = FilteredMappedGroupAndParameterListTemp;
        var a = FilteredMappedGroupAndParameterList.Where(p => p.Name.IndexOf(_searchMappedGroupParametersText, 0, StringComparison.CurrentCultureIgnoreCase) != -1).ToList();
        FilteredMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(a);
        RaisePropertyChanged("FilteredMappedGroupAndParameterList");
    }

    /// <summary>
    /// Does nothing without a selection. The mapped entry is a new object, and any IsParameter
    /// other than 1 is stored as 0 (group).
    /// </summary>
    private void MoveToSelectedParameter()
    {
        if (SelectedParameter == null) return;
        var groupsandParam = new GroupsAndParameter();
        groupsandParam.Id = SelectedParameter.Id;
        groupsandParam.Name = SelectedParameter.Name;
        if (SelectedParameter.IsParameter == 1)
        {
            groupsandParam.IsParameter = 1;
        }
        else {
            groupsandParam.IsParameter = 0;
        }
        // Added whatever the mapped search text is, so the entry shows even when its name does not
        // match.
        FilteredMappedGroupAndParameterList.Add(groupsandParam);
        // While a search shows a filtered copy, Temp gets the entry as well.
        if (FilteredMappedGroupAndParameterListTemp != FilteredMappedGroupAndParameterList)
            FilteredMappedGroupAndParameterListTemp.Add(groupsandParam);
        // Matches on Id and IsParameter, as a group and a parameter may share an id, and removes
        // the first hit. If nothing matches, Remove(null) returns false and the list is unchanged.
        FilteredNotMappedGroupAndParameterList.Remove(FilteredNotMappedGroupAndParameterList.Where(p => p.Id == SelectedParameter.Id && p.IsParameter == SelectedParameter.IsParameter).FirstOrDefault());
    }

    /// <summary>
    /// Reverse of MoveToSelectedParameter. Does nothing without SelectedGroupParameter, and copies
    /// IsParameter unchanged. The entry leaves Temp too; when both are the same instance, the second
    /// Remove finds nothing.
    /// </summary>
    private void RemoveParameter()
    {
        if (SelectedGroupParameter == null) return;

        var groupsandParam = new GroupsAndParameter();
        groupsandParam.Id = SelectedGroupParameter.Id;
        groupsandParam.Name = SelectedGroupParameter.Name;
        groupsandParam.IsParameter = SelectedGroupParameter.IsParameter;
        // Must run before the next line. It looks the object up in the visible list, which holds
        // Temp's objects; once that object has left the visible list, the lookup would return null
        // and Temp would keep the entry.
        FilteredMappedGroupAndParameterListTemp.Remove(FilteredMappedGroupAndParameterList.Where(p => p.Id == SelectedGroupParameter.Id && p.IsParameter == SelectedGroupParameter.IsParameter).FirstOrDefault());
        FilteredMappedGroupAndParameterList.Remove(FilteredMappedGroupAndParameterList.Where(p => p.Id == SelectedGroupParameter.Id && p.IsParameter == SelectedGroupParameter.IsParameter).FirstOrDefault());
        // Added without the not-mapped search or type filters, so it shows until the next filter
        // run.
        FilteredNotMappedGroupAndParameterList.Add(groupsandParam);
    }

    /// <summary>
    /// Builds comma-separated id strings from the whole mapped list (Temp), also the entries hidden
    /// by the mapped search, and saves them to the selected map; without a map it does nothing.
    /// IsParameter 1 goes to the parameter
    /// ids, 0 to the group ids, and any other value is left out. Example: (5, parameter), (7,
    /// group), (9, parameter) gives "5,9" and "7".
    /// </summary>
    private void Save_Click()
    {
        if (SelectedMemoryMap == null) return;
        var selectedParametersId = string.Empty;
        var selectedGroupsId = string.Empty;
        for (int count = 0; count < FilteredMappedGroupAndParameterListTemp.Count(); count++)
        {
            if (FilteredMappedGroupAndParameterListTemp[count].IsParameter == 1)
                selectedParametersId = selectedParametersId + FilteredMappedGroupAndParameterListTemp[count].Id.ToString() + ",";
            else if (FilteredMappedGroupAndParameterListTemp[count].IsParameter == 0)
                selectedGroupsId = selectedGroupsId + FilteredMappedGroupAndParameterListTemp[count].Id.ToString() + ",";
        }
        if (selectedParametersId.Length > 0)
        {
            // Drops the trailing comma, so "5,9," becomes "5,9". A string with no ids stays empty
            // and is passed on as it is.
            selectedParametersId = selectedParametersId.Remove(selectedParametersId.LastIndexOf(","));
        }

        if (selectedGroupsId.Length > 0)
            selectedGroupsId = selectedGroupsId.Remove(selectedGroupsId.LastIndexOf(","));

        // Sends both strings even when one of them is empty.
        _memoryMapService.AddMemoryMapConfigurations(SelectedMemoryMap.Id, selectedParametersId, selectedGroupsId);
        // The message follows the call, and no result from the service is checked here.
        MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "S_Info", "S_Add_Success");
    }
    /// <summary>
    /// Handler for SelectionChangedCommand; a null selection leaves the lists as they are.
    /// </summary>
    private void LoadConfiguration()
    {
        if (SelectedMemoryMap != null)
        {
            LoadConfigurationDetails(SelectedMemoryMap.Id);
        }
    }
}
}
