/*
 * Backs a popup form that creates or edits one type option, holding its name, data and numeric
 * value as bindable properties. The constructor checks the option view model's edit mode and, only
 * in edit mode, copies the selected type option into these fields. Save_Click either writes the
 * fields back onto that selected option and updates it, or builds a new TypeOptionDetail and adds
 * it, both through the type option service. It then signals the database cache that the type
 * option list changed and closes the window.
 */
using System.Windows;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class TypeOptionDetailsViewModel : PopupWindowViewModelBase
    {
        private ITypeOptionService _typeOptionService;
        private OptionViewModel _optionViewModel;
        private string _name;
        private string _data;
        private int _optionValue;

        public string Name
        {
            get { return _name; }
            set
            {
                // Returning early on an equal value means no change notification is raised when
                // the text is unchanged.
                if (_name == value)
                    return;
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Data
        {
            get { return _data; }
            set
            {
                if (_data == value)
                    return;
                _data = value;
                RaisePropertyChanged("Data");
            }
        }

        public int OptionValue
        {
            get { return _optionValue; }
            set
            {
                if (_optionValue == value)
                    return;
                _optionValue = value;
                RaisePropertyChanged("OptionValue");
            }
        }

        public TypeOptionDetailsViewModel(MainViewModel mainViewModel, MetroWindow window, OptionViewModel optionViewModel)
            : base(mainViewModel, window)
        {
            _optionViewModel = optionViewModel;
            _typeOptionService = new TypeOptionService();
            if (_optionViewModel.IsInEditMode)
            {
                Name = _optionViewModel.SelectedTypeOption.Name;
                // The source value is nullable; when it is null, OptionValue keeps its default of
                // 0.
                if (_optionViewModel.SelectedTypeOption.OptionValue != null)
                    OptionValue = (int)_optionViewModel.SelectedTypeOption.OptionValue;
                Data = _optionViewModel.SelectedTypeOption.Data;
            }
        }
        public override void Save_Click()
        {
            string infoCaption = LocalizationHelper.GetLocalizedString("S_Info");
            if (_optionViewModel.IsInEditMode)
            {
                // The selected object is changed in place before Update, so anything holding that
                // same instance sees the new values.
                _optionViewModel.SelectedTypeOption.Name = Name;
                _optionViewModel.SelectedTypeOption.Data = _data;
                _optionViewModel.SelectedTypeOption.OptionValue = _optionValue;
                // The current user's Id goes into CreatedBy in both the edit and the add branch.
                _optionViewModel.SelectedTypeOption.CreatedBy = _mainViewModel.CurrentUser.Id;
                _typeOptionService.Update(_optionViewModel.SelectedTypeOption);
                MessageBoxHelper.ShowLocalizedMessageAsync(gl, "S_Info", "S_Save_Successfully");
            }
            else
            {
                TypeOptionDetail typeOptionDetail = new TypeOptionDetail();
                typeOptionDetail.Name = Name;
                typeOptionDetail.Data = _data;
                typeOptionDetail.OptionValue = _optionValue;
                typeOptionDetail.CreatedBy = _mainViewModel.CurrentUser.Id; ;
                _typeOptionService.Add(typeOptionDetail);
                MessageBoxHelper.ShowLocalizedMessageAsync(gl, "S_Info", "S_Add_Success");
            }
            // This runs after either branch, so cached type option lists are told to refresh
            // whether a record was added or updated.
            _mainViewModel.DatabaseCache.TypeOptionDetailsListChanged();
            ((Window)gl).Close();
        }
    }
}
