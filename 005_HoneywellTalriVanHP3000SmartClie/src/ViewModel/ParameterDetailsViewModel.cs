/*
 * Backs the popup for adding or editing a parameter. The constructor copies the cache's parameter
 * types and creates the two services. When the owning ParameterViewModel is in edit mode, it
 * prefills the fields from its SelectedParameter. Choosing a parameter type fetches that type's
 * options through IParameterTypeOptionService, so the type must be chosen before a default option
 * can be matched. Save_Click turns the fields into a ParameterDetail, calls Update or Add
 * depending on the owner's IsInEditMode, shows a localized message and closes the window.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class ParameterDetailsViewModel : PopupWindowViewModelBase
    {
        /// <summary>
        /// Both services are created as concrete instances in the constructor, not passed in.
        /// </summary>
        IParameterService _parameterService;
        IParameterTypeOptionService _parameterTypeOptionService;
        private ParameterViewModel _parameterViewModel;
        private List<ParameterType> _parameterTypes;
        private ParameterType _selectedParameterType;
        private string _name;
        private string _heading;
        private string _helpText;
        private int _length;

        /// <summary>
        /// Holds only the options of the currently selected type. It is replaced each time the type
        /// changes.
        /// </summary>
        private List<ParameterTypeOptionDetail> _parameterTypeOptions;
        private ParameterTypeOptionDetail _selectedParameterTypeOption;
        private bool _isLocalChecked;

        private bool _isSharedChecked;

        private bool _isAsset;

        private bool _isEnableAssetTypeSelection;

        public bool IsEnableAssetTypeSelection
        {
            get { return _isEnableAssetTypeSelection; }
            set
            {
                _isEnableAssetTypeSelection = value;
                RaisePropertyChanged(nameof(IsEnableAssetTypeSelection));
            }
        }

        /// <summary>
        /// The asset-type selection is enabled exactly when IsAsset is true. Setting IsAsset to
        /// false disables it.
        /// </summary>
        public bool IsAsset
        {
            get { return _isAsset; }
            set
            {
                _isAsset = value;
                RaisePropertyChanged(nameof(IsAsset));
                if (value)
                    IsEnableAssetTypeSelection = true;
                else
                    IsEnableAssetTypeSelection = false;

                RaisePropertyChanged(nameof(IsEnableAssetTypeSelection));
            }
        }
        /// <summary>
        /// The local and shared flags are set independently, and neither setter clears the other.
        /// The constructor keeps them opposite, and Save_Click reads only IsLocalChecked.
        /// </summary>
        public bool IsLocalChecked
        {
            get
            {
                return _isLocalChecked;
            }

            set
            {
                
                    _isLocalChecked = value;
                RaisePropertyChanged(nameof(IsLocalChecked));
            }
        }

        public bool IsSharedChecked
        {
            get
            {
                return _isSharedChecked;
            }

            set
            {
                    _isSharedChecked = value;
                RaisePropertyChanged(nameof(IsSharedChecked));
            }
        }


        /// <summary>
        /// The constructor writes the backing field directly with a ToList copy of the cache list,
        /// so no change notification is raised then.
        /// </summary>
        public List<ParameterType> ParameterTypes
        {
            get
            {
                return _parameterTypes;
            }
            set
            {
                if (_parameterTypes == value)
                    return;

                _parameterTypes = value;
                RaisePropertyChanged(nameof(ParameterTypes));
            }
        }
        

        

        /// <summary>
        /// Reselecting the same type returns early with no fetch.
        /// </summary>
        public ParameterType SelectedParameterType
        {
            get
            {
                return _selectedParameterType;
            }
            set
            {
                if (_selectedParameterType == value)
                    return;
                // The options are loaded before the type is stored and announced, so any listener
                // of SelectedParameterType already sees the matching ParameterTypeOptions.
                ParameterTypeOptions = _parameterTypeOptionService.GetAllParameterTypeOptions(value.Id);

                _selectedParameterType = value;
                RaisePropertyChanged(nameof(SelectedParameterType));
            }
        }
        public List<ParameterTypeOptionDetail> ParameterTypeOptions
        {
            get
            {
                  return _parameterTypeOptions;
            }
            set
            {
                if (_parameterTypeOptions == value)
                    return;
                
                _parameterTypeOptions = value;
                RaisePropertyChanged(nameof(ParameterTypeOptions));
            }
        }
        public ParameterTypeOptionDetail SelectedParameterTypeOption
        {
            get
            {
                return _selectedParameterTypeOption;
            }
            set
            {
                if (_selectedParameterTypeOption == value)
                    return;

                _selectedParameterTypeOption = value;
                RaisePropertyChanged(nameof(SelectedParameterTypeOption));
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
                    return;

                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Heading
        {
            get
            {
                return _heading;
            }
            set
            {
                if (_heading == value)
                    return;

                _heading = value;
                RaisePropertyChanged(nameof(Heading));
            }
        }

        /// <summary>
        /// A plain int that starts at 0 and stays 0 unless a stored length is copied in or the user
        /// edits it.
        /// </summary>
        public int Length
        {
            get { return _length; }
            set
            {
                if (_length == value)
                    return;

                _length = value;
                RaisePropertyChanged(nameof(Length));
            }
        }

        public string HelpText
        {
            get
            {
                return _helpText;
            }
            set
            {
                if (_helpText == value)
                    return;

                _helpText = value;
                RaisePropertyChanged(nameof(HelpText));
            }
        }
        public ParameterDetailsViewModel(MainViewModel mainViewModel, MetroWindow window, ParameterViewModel parameterViewModel) : base(mainViewModel, window)
        {
            
            // New parameters default to local, not shared.
            IsLocalChecked = true;
            IsSharedChecked = false;
            _parameterViewModel = parameterViewModel;
            _parameterTypes = _mainViewModel.DatabaseCache.ParameterTypeList.ToList();
            // Both services must exist before the edit prefill below, because the
            // SelectedParameterType setter calls _parameterTypeOptionService.
            _parameterService = new ParameterService();
            _parameterTypeOptionService = new ParameterTypeOptionService();
            if (parameterViewModel.IsInEditMode)
            {
                Name = parameterViewModel.SelectedParameter.Name;
                Heading = parameterViewModel.SelectedParameter.Heading;
                HelpText = parameterViewModel.SelectedParameter.HelpText;
                // The type is set before the option because setting it fills
                // _parameterTypeOptions, which the next line searches for the stored default value
                // Id.
                SelectedParameterType = _parameterTypes.Where(pt => pt.Id == parameterViewModel.SelectedParameter.ParameterTypeId).FirstOrDefault();
                SelectedParameterTypeOption = _parameterTypeOptions.Where(pto => pto.Id == parameterViewModel.SelectedParameter.DefaultValueId).FirstOrDefault();
                IsAsset = Convert.ToBoolean(parameterViewModel.SelectedParameter.IsAsset);

                // Local or shared is read back only when IsShared is stored; otherwise the dialog
                // keeps its default of local.
                if (parameterViewModel.SelectedParameter.IsShared != null)
                {
                    // For example, a stored IsShared of true gives local false and shared true. A
                    // stored false gives local true and shared false.
                    IsLocalChecked = parameterViewModel.SelectedParameter.IsShared == false;
                    IsSharedChecked = !IsLocalChecked;
                }
                // When no length is stored, Length keeps its default of 0.
                if (parameterViewModel.SelectedParameter.Length.HasValue)
                    Length = parameterViewModel.SelectedParameter.Length.Value;

                
            }
        }

        #region Override Method(s)
        /// <summary>
        /// Builds a new ParameterDetail from the dialog fields on every save. Only the Id depends
        /// on the mode.
        /// </summary>
        public override void Save_Click()
        {
            // Needs a selected type and a selected default option, since their Ids are read below;
            // without them nothing is saved.
            if (SelectedParameterType == null || SelectedParameterTypeOption == null)
                return;
            ParameterDetail parameterDetail = new ParameterDetail();
            parameterDetail.Name = Name;
            parameterDetail.HelpText = _helpText;
            parameterDetail.Heading = _heading;
            parameterDetail.IsAsset = IsAsset;
            // Sharing comes only from the local flag: shared exactly when local is unchecked.
            parameterDetail.IsShared = IsLocalChecked ? false : true;
            
            parameterDetail.MenuId = 1;
            parameterDetail.ParameterTypeId = SelectedParameterType.Id;
            parameterDetail.Length = Length;
            parameterDetail.DefaultValueId = SelectedParameterTypeOption.Id;
            // CreatedBy is set to the current user's Id on both add and update.
            parameterDetail.CreatedBy = _mainViewModel.CurrentUser.Id;
            
            if (_parameterViewModel.IsInEditMode)
            {
                // Only an update carries the existing Id. An added record keeps its default Id.
                parameterDetail.Id = _parameterViewModel.SelectedParameter.Id;
                _parameterService.Update(parameterDetail);
                MessageBoxHelper.ShowLocalizedMessageAsync(window, "S_Info", "S_Save_Successfully");

            }
            else
            {
                _parameterService.Add(parameterDetail);
                MessageBoxHelper.ShowLocalizedMessageAsync(window, "S_Info", "S_Add_Success");
            }
            // Closes the dialog after either branch. The early return at the top leaves it open.
            window.Close();
        }

        #endregion
    }
}
