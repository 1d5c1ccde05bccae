/*
 * Backs a popup dialog that creates or edits a parameter type by choosing which type options are
 * assigned to it. The constructor loads the available and the assigned options from the option
 * service for the current type id, or for -1 when the type is new. Each list has a Temp partner
 * that holds all of its items, while the shown list can be narrowed by a search text. The move and
 * remove commands shift the selected option between the two lists and keep the shown and Temp
 * lists in step, whether or not a search has split them into separate collections. Saving joins
 * the ids of every assigned option into a comma-separated string and passes it with the name to
 * the service's Add or Update, chosen by the parent view model's edit mode, then shows a localized
 * message and closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Model;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// Save_Click overrides a base member, and OkCommand is bound to it, so pressing OK runs the
    /// save path below.
    /// </summary>
    public class ParameterTypeDetailsViewModel : PopupWindowViewModelBase
    {
        /// <summary>
        /// Used only in Save_Click, to add or update the parameter type together with its option
        /// ids.
        /// </summary>
        private Model.Interfaces.IParameterTypeService _parameterTypeService;
        /// <summary>
        /// The parent view model's IsInEditMode and SelectedParameterType are read both in the
        /// constructor and again in Save_Click, so the save path follows their values at the moment
        /// of saving.
        /// </summary>
        private ParameterTypeViewModel _parameterTypeViewModel;
        private string _name;
        private ObservableCollection<TypeOptionDetail> _filteredNotMappedOptionList;
        private Model.Services.ParameterTypeOptionService _parameterTypeOptionService;
        private TypeOptionDetail _selectedOption;
        private ParameterTypeOptionDetail _selectedParameterOption;
        /// <summary>
        /// Holds the edited type's id, or -1 for a new type, and that value is what the option
        /// service is queried with.
        /// </summary>
        private int _parameterTypeId;
        private ObservableCollection<ParameterTypeOptionDetail> _filteredMappedOptionListTemp;
        private ObservableCollection<TypeOptionDetail> _filteredNotMappedOptionListTemp;
        private RelayCommand _moveToSelectedOptionCommand;

        /// <summary>
        /// The command is created on the first get and then cached, so every binding receives the
        /// same instance.
        /// </summary>
        public RelayCommand MoveToSelectedOptionCommand
        {
            get
            {
                return _moveToSelectedOptionCommand ?? (_moveToSelectedOptionCommand = new RelayCommand(MoveToSelectedOption));
            }
        }

        private RelayCommand _removeOptionCommand;

        public RelayCommand RemoveOptionCommand
        {
            get
            {
                return _removeOptionCommand ?? (_removeOptionCommand = new RelayCommand(RemoveOption));
            }
        }

        private RelayCommand _okCommand;

        public RelayCommand OkCommand
        {
            get
            {
                return _okCommand ?? (_okCommand = new RelayCommand(Save_Click));
            }
        }

        private RelayCommand _cancelCommand;

        public int ParameterTypeId
        {
            get { return _parameterTypeId; }
            set
            {
                if (_parameterTypeId == value)
                    return;
                _parameterTypeId = value;
                RaisePropertyChanged("ParameterTypeId");
            }
        }

        private string _searchNotMappedOptionText = string.Empty;
        private string _searchMappedOptionText = string.Empty;
        private ObservableCollection<ParameterTypeOptionDetail> _filteredMappedOptionList;

        /// <summary>
        /// Setting a different text refilters the assigned list at once, and setting the same value
        /// again does nothing.
        /// </summary>
        public string SearchMappedOptionText
        {
            get
            {
                return _searchMappedOptionText;
            }
            set
            {
                if (_searchMappedOptionText == value)
                    return;

                _searchMappedOptionText = value;
                RaisePropertyChanged("SearchMappedOptionText");
                FilterMappedOptions();
            }
        }

        /// <summary>
        /// Setting the text refilters the available list at once; setting the same value again does
        /// nothing.
        /// </summary>
        public string SearchNotMappedOptionText
        {
            get
            {
                return _searchNotMappedOptionText;
            }
            set
            {
                if (_searchNotMappedOptionText == value)
                    return;

                _searchNotMappedOptionText = value;
                RaisePropertyChanged("SearchNotMappedOptionText");
                FilterNotMappedOptions();
            }
        }

        /// <summary>
        /// Each filter pass assigns a new collection here, so this setter is what tells the view
        /// that the shown available list has changed.
        /// </summary>
        public ObservableCollection<TypeOptionDetail> FilteredNotMappedOptionList
        {
            get
            {
                return _filteredNotMappedOptionList;
            }
            set
            {
                if (_filteredNotMappedOptionList == value)
                {
                    return;
                }

                _filteredNotMappedOptionList = value;
                RaisePropertyChanged("FilteredNotMappedOptionList");
            }
        }

        public ObservableCollection<ParameterTypeOptionDetail> FilteredMappedOptionList
        {
            get
            {
                return _filteredMappedOptionList;
            }
            set
            {
                if (_filteredMappedOptionList == value)
                {
                    return;
                }

                _filteredMappedOptionList = value;
                RaisePropertyChanged("FilteredMappedOptionList");
            }
        }
        /// <summary>
        /// Holds every assigned option, including those a search hides, and Save_Click builds the
        /// id string from this list, not from the shown one.
        /// </summary>
        public ObservableCollection<ParameterTypeOptionDetail> FilteredMappedOptionListTemp
        {
            get
            {
                return _filteredMappedOptionListTemp;
            }
            set
            {
                if (_filteredMappedOptionListTemp == value)
                {
                    return;
                }

                _filteredMappedOptionListTemp = value;
                RaisePropertyChanged("FilteredMappedOptionListTemp");
            }
        }

        public string Name
        {
            get
            {
                return _name;

            }
            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// The option picked in the available list, which MoveToSelectedOption reads.
        /// </summary>
        public TypeOptionDetail SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                if (_selectedOption == value)
                {
                    return;
                }

                _selectedOption = value;
                RaisePropertyChanged("SelectedOption");
            }
        }
        /// <summary>
        /// The option picked in the assigned list, which RemoveOption reads.
        /// </summary>
        public ParameterTypeOptionDetail SelectedParameterOption
        {
            get { return _selectedParameterOption; }
            set
            {
                if (_selectedParameterOption == value)
                {
                    return;
                }

                _selectedParameterOption = value;
                RaisePropertyChanged("SelectedParameterOption");
            }
        }

        public ParameterTypeDetailsViewModel(MainViewModel mainViewModel, MahApps.Metro.Controls.MetroWindow window, ParameterTypeViewModel parameterTypeViewModel) : base(mainViewModel, window)
        {
            _parameterTypeViewModel = parameterTypeViewModel;
            _parameterTypeService = new Model.Services.ParameterTypeService();
            _parameterTypeOptionService = new Model.Services.ParameterTypeOptionService();

            // In edit mode the name and id come from the selected parameter type; otherwise the id
            // stays -1 and the name stays null until the user types one.
            if (_parameterTypeViewModel.IsInEditMode)
            {
                Name = _parameterTypeViewModel.SelectedParameterType.Name;
                ParameterTypeId = _parameterTypeViewModel.SelectedParameterType.Id;
            }
            else
                ParameterTypeId = -1;

            FilteredNotMappedOptionList = new ObservableCollection<TypeOptionDetail>(_parameterTypeOptionService.GetNotMppedOptionsForParameterType(ParameterTypeId).ToList());
            FilteredMappedOptionList = new ObservableCollection<ParameterTypeOptionDetail>(_parameterTypeOptionService.GetMppedOptionsForParameterType(ParameterTypeId).ToList());
            // Each list and its Temp now refer to the same collection instance, so adding to or
            // removing from one is seen through the other until a search replaces the shown list.
            // The Temp collections keep every option, shown or filtered out.
            FilteredMappedOptionListTemp = FilteredMappedOptionList;
            _filteredNotMappedOptionListTemp = FilteredNotMappedOptionList;
        }

        public void FilterMappedOptions()
        {
            // Filters the full Temp list, so shortening or clearing the search brings options back.
            // The match is a culture-aware, case-insensitive substring test, and an empty search
            // text matches every item.
            List<ParameterTypeOptionDetail> filteredList = FilteredMappedOptionListTemp.Where(p => p.TypeOptionName.IndexOf(_searchMappedOptionText, System.StringComparison.CurrentCultureIgnoreCase) != -1).ToList();
            // Assigning a new collection here ends the shared-instance link with the Temp list, so
            // from this point the move and remove methods must update both lists separately.
            FilteredMappedOptionList = new ObservableCollection<ParameterTypeOptionDetail>(filteredList);
            RaisePropertyChanged("FilteredMappedOptionList");
        }

        public override void Save_Click()
        {
            string strOptionIds = string.Empty;

            ParameterType parameterType = new ParameterType();
            parameterType.Name = Name;
            // CreatedBy is set from the current user on both the add path and the update path.
            parameterType.CreatedBy = _mainViewModel.CurrentUser.Id;

            // Joins all assigned option ids, including those hidden by a search, into one
            // comma-separated string. For example, ids 3, 7 and 12 give "3,7,12,".
            for (int i = 0; i < FilteredMappedOptionListTemp.Count(); i++)
            {
                strOptionIds = strOptionIds + FilteredMappedOptionListTemp[i].TypeOptionId.ToString() + ",";
            }

            // The length check matters because an empty list leaves the string empty, and
            // LastIndexOf would then return -1, which Remove rejects. With ids 3, 7 and 12 the
            // trailing comma is cut, giving "3,7,12".
            if (strOptionIds.Length > 0)
            {
                strOptionIds = strOptionIds.Remove(strOptionIds.LastIndexOf(","));
            }

            // Update receives the existing id, while a new type is sent with Id -1 to Add.
            if (_parameterTypeViewModel.IsInEditMode)
            {
                parameterType.Id = _parameterTypeViewModel.SelectedParameterType.Id;
                _parameterTypeService.Update(parameterType,strOptionIds);

                Utilities.MessageBoxHelper.ShowLocalizedMessageAsync(gl, "S_Info", "S_Save_Successfully");
            }
            else
            {
                parameterType.Id = -1;
                _parameterTypeService.Add(parameterType, strOptionIds);

                Utilities.MessageBoxHelper.ShowLocalizedMessageAsync(gl, "S_Info", "S_Add_Success");
            }

            gl.Close();
        }

        public void FilterNotMappedOptions()
        {
            // Starts from the full Temp list of available options, which follows the moves made in
            // this dialog.
            FilteredNotMappedOptionList = new ObservableCollection<TypeOptionDetail>(_filteredNotMappedOptionListTemp);

            // An empty search text matches every item, so clearing the search shows the whole Temp
            // list again.
            List<TypeOptionDetail> filteredList = FilteredNotMappedOptionList.Where(p => p.Name.IndexOf(_searchNotMappedOptionText, System.StringComparison.CurrentCultureIgnoreCase) != -1).ToList();
            FilteredNotMappedOptionList = new ObservableCollection<TypeOptionDetail>(filteredList);
            RaisePropertyChanged("FilteredNotMappedOptionList");
        }

        private void MoveToSelectedOption()
        {
            ParameterTypeOptionDetail parameterTypeOptionDetails = new ParameterTypeOptionDetail();
            // Nothing happens when no option is selected.
            if (SelectedOption != null)
            {
                parameterTypeOptionDetails.TypeOptionName = SelectedOption.Name;
                // Builds a new assigned entry that copies the name and the id of the available
                // option.
                parameterTypeOptionDetails.TypeOptionId = SelectedOption.Id;

                FilteredMappedOptionList.Add(parameterTypeOptionDetails);
                // The reference check avoids adding the entry twice while the shown list and its
                // Temp are still the same collection.
                if (FilteredMappedOptionListTemp != FilteredMappedOptionList)
                    FilteredMappedOptionListTemp.Add(parameterTypeOptionDetails);
                // Both removals look the item up by id. When the two lists are one instance, the
                // first removal already takes the item out, so the second lookup yields null and
                // removes nothing.
                FilteredNotMappedOptionList.Remove(FilteredNotMappedOptionList.Where(p => p.Id == SelectedOption.Id).FirstOrDefault<TypeOptionDetail>());
                _filteredNotMappedOptionListTemp.Remove(_filteredNotMappedOptionListTemp.Where(p => p.Id == parameterTypeOptionDetails.TypeOptionId).FirstOrDefault<TypeOptionDetail>());
            }
        }

        private void RemoveOption()
        {
            if (SelectedParameterOption != null)
            {
                int selectedOptionId = SelectedParameterOption.TypeOptionId;
                // Builds a new available entry from the id and name of the assigned one, so the
                // option can be moved back later.
                TypeOptionDetail selectedOption = new TypeOptionDetail();
                selectedOption.Id = selectedOptionId;
                selectedOption.Name = SelectedParameterOption.TypeOptionName;

                // The Temp removal uses the item found in the shown list, which is only possible
                // because the selection was made there. If both lists are one instance, the next
                // line finds nothing left to remove.
                FilteredMappedOptionListTemp.Remove(FilteredMappedOptionList.Where(p => p.TypeOptionId == selectedOptionId).FirstOrDefault<ParameterTypeOptionDetail>());
                FilteredMappedOptionList.Remove(FilteredMappedOptionList.Where(p => p.TypeOptionId == selectedOptionId).FirstOrDefault<ParameterTypeOptionDetail>());
                FilteredNotMappedOptionList.Add(selectedOption);
                // As in MoveToSelectedOption, the reference check keeps the option from being
                // added twice to a shared collection.
                if (_filteredNotMappedOptionListTemp != FilteredNotMappedOptionList)
                    _filteredNotMappedOptionListTemp.Add(selectedOption);
            }
        }
    }
}
