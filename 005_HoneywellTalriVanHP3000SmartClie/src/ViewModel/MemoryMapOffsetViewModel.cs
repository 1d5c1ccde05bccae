/*
 * Shows the group and parameter rows of a chosen memory map, with their offsets and masks, and
 * saves all the rows as one XML string. The constructor loads the maps, selects the first and
 * loads its rows; SelectionChangedCommand reloads the rows for a new selection, and SaveCommand
 * sends the current list through MemoryMapService.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using System.ComponentModel.DataAnnotations;
using System.Xml.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
public class MemoryMapOffsetViewModel : TabViewModelBase
{
    private MemoryMapService _memoryMapService;
    private List<MemoryMap> _memoryMapList;
    private MemoryMap _selectedMermoryMap;
    /// <summary>
    /// Rows for the selected map; Save writes the whole list.
    /// </summary>
    private List<MemoryMapParameters_Dummy> _memoryMapParameterDetailsList;
    private int _offset_A;
    private int _offset_B;
    private int _mask_A;
    private int _mask_B;
    private RelayCommand _saveCommand;
    private RelayCommand _selectionChangedCommand;

    public RelayCommand SaveCommand
    {
        get
        {
            if (_saveCommand == null)
            {
                _saveCommand = new RelayCommand(Save);
            }
            return _saveCommand;
        }
    }
    public RelayCommand SelectionChangedCommand
    {
        get
        {
            return _selectionChangedCommand ?? (_selectionChangedCommand
                                  = new RelayCommand(LoadMMParameterDtls));
        }
    }

    #region Get/Set.
    public MemoryMap SelectedMemoryMap
    {
        get { return _selectedMermoryMap; }
        // Setting it loads nothing; SelectionChangedCommand does the reload.
        set
        {
            _selectedMermoryMap = value;
            RaisePropertyChanged("SelectedMemoryMap");
        }
    }
    public List<MemoryMap> MemoryMapList
    {
        get { return _memoryMapList; }
        // Also raises SelectedMemoryMap, so a binding on the selection reads it again for the new
        // list.
        set
        {
            _memoryMapList = value;
            RaisePropertyChanged("MemoryMapList");
            RaisePropertyChanged("SelectedMemoryMap");
        }
    }
    public List<MemoryMapParameters_Dummy> MemoryMapParameterDetailsList
    {
        get { return _memoryMapParameterDetailsList; }
        set
        {
            // A reference check: assigning the same list object raises no change.
            if (_memoryMapParameterDetailsList == value) { return; }
            _memoryMapParameterDetailsList = value;
            RaisePropertyChanged("MemoryMapParameterDetailsList");
        }
    }
    #endregion
    public MemoryMapOffsetViewModel(MainViewModel mainViewModel) : base(mainViewModel)
    {
        base.Header = "memory map offset";
        _memoryMapService = new MemoryMapService();
        MemoryMapList = _memoryMapService.GetAllMemoryMaps();       //Get list of memory map names. 
        // Null when there are no maps, and then id 0 is used for the load below.
        SelectedMemoryMap = MemoryMapList.FirstOrDefault();
        LoadMemoryMapParameterDtls(SelectedMemoryMap?.Id ?? 0);     //Get MemoryMapParameterDetails for the first memory map.
    }

    private void LoadMemoryMapParameterDtls(int memoryMapId)
    {
        MemoryMapParameterDetailsList = _memoryMapService.GetAllMemoryMapGroupsAndParameters(memoryMapId);  //Get MemoryMapParameterDetails for selected memory map.
    }

    /// <summary>
    /// Replaces the rows, so values changed but not yet saved are not kept. A null selection leaves
    /// the rows as they are.
    /// </summary>
    private void LoadMMParameterDtls()
    {
        if (SelectedMemoryMap != null) LoadMemoryMapParameterDtls(SelectedMemoryMap.Id);
    }

    /// <summary>
    /// Each row becomes one MMP element under an MMPDtls root, and a null id, offset or mask is
    /// written as 0. Example: Id 3, GroupId 12, Offset_A 4 and the rest null gives &lt;MMP Id="3"
    /// PGId="0" GrpId="12" PId="0" OfA="4" OfB="0" MSA="0" MSB="0" /&gt;, and an empty list gives
    /// &lt;MMPDtls /&gt;.
    /// </summary>
    public override void Save()
    {
        //Prepare XML string and save in DB.
        XElement SummaryXml = new XElement("MMPDtls",
        from i in MemoryMapParameterDetailsList
        select new XElement("MMP",
            new XAttribute("Id", i.Id),
            new XAttribute("PGId", i.ParentGroupId ?? 0),
            new XAttribute("GrpId", i.GroupId ?? 0),
            new XAttribute("PId", i.ParameterId ?? 0),
            new XAttribute("OfA", i.Offset_A ?? 0),
            new XAttribute("OfB", i.Offset_B ?? 0),
            new XAttribute("MSA", i.Mask_A ?? 0),
            new XAttribute("MSB", i.Mask_B ?? 0)
            )
        );
        // Sends every row in one call, not only the changed ones.
        _memoryMapService.AddMemoryMapGroupandParameterDtls(SummaryXml.ToString());
        // The message follows the call without checking any result.
        MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "S_Info", "S_Save_Successfully");
    }
}

}
