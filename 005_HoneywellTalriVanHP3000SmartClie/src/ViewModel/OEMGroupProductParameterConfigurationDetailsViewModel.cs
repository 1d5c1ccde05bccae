/*
 * Edits one ParameterLevelConfig row through copies of its three choices, so nothing reaches the
 * row before OK. The option, access level and visibility lists are read from the row itself.
 * OK_Click copies the choices back onto that row object, which the caller passed in. It then
 * writes them for the row's OEM, product, group and parameter ids through a new
 * OEMGroupProductParameterService.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using System.Collections.Generic;
    using Honeywell.TalriVan.HP3000SmartClient.Model;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
    using Honeywell.TalriVan.HP3000SmartClient.Utilities;
    using Honeywell.TalriVan.HP3000SmartClient.Views;

    /// <summary>
    /// Popup that edits one parameter row of the OEM/product/group settings: its default value,
    /// access level and visibility. OK saves the row; Cancel leaves it as it was.
    /// </summary>
    public class OEMGroupProductParameterConfigurationDetailsViewModel : PopupWindowViewModelBase
    {
        private readonly OEMGroupProductParameterConfigurationViewModel _configurationViewModel;
        private readonly ParameterLevelConfig _parameterLevelConfig;
        private ParameterTypeOptionDetail _selectedParameterTypeOption;
        private AccessibilityLevel _selectedAccessiblityLevel;
        private string _selectedVisiblity;

        public OEMGroupProductParameterConfigurationDetailsViewModel(MainViewModel mainViewModel,
            OEMGroupProductParameterConfigurationDetailsView window,
            OEMGroupProductParameterConfigurationViewModel configurationViewModel,
            ParameterLevelConfig parameterLevelConfig)
            : base(mainViewModel, window)
        {
            _configurationViewModel = configurationViewModel;
            _parameterLevelConfig = parameterLevelConfig;
            // Copies, not bindings to the row: closing without OK drops them, because only
            // OK_Click writes them back.
            _selectedParameterTypeOption = parameterLevelConfig.SelectedParameterTypeOption;
            _selectedAccessiblityLevel = parameterLevelConfig.SelectedAccessiblityLevel;
            _selectedVisiblity = parameterLevelConfig.SelectedVisiblity;
        }

        public ParameterLevelConfig ParameterLevelConfig
        {
            get { return _parameterLevelConfig; }
        }

        /// <summary>
        /// Read through the row on each get, so the dialog shows whatever lists the row holds.
        /// </summary>
        public List<ParameterTypeOptionDetail> ParameterTypeOptionList
        {
            get { return _parameterLevelConfig.ParameterTypeOptionList; }
        }

        public List<AccessibilityLevel> AccessibilityLevelList
        {
            get { return _parameterLevelConfig.AccessibilityLevelList; }
        }

        public List<string> VisibilityList
        {
            get { return _parameterLevelConfig.VisibilityList; }
        }

        public ParameterTypeOptionDetail SelectedParameterTypeOption
        {
            get { return _selectedParameterTypeOption; }
            set { _selectedParameterTypeOption = value; RaisePropertyChanged("SelectedParameterTypeOption"); }
        }

        public AccessibilityLevel SelectedAccessiblityLevel
        {
            get { return _selectedAccessiblityLevel; }
            set { _selectedAccessiblityLevel = value; RaisePropertyChanged("SelectedAccessiblityLevel"); }
        }

        public string SelectedVisiblity
        {
            get { return _selectedVisiblity; }
            set { _selectedVisiblity = value; RaisePropertyChanged("SelectedVisiblity"); }
        }

        /// <summary>
        /// Writes the choices back to the row and saves that one parameter; a missing option or
        /// access level is saved as 0, as the grid's Save does.
        /// </summary>
        public override void OK_Click()
        {
            // Written back first, so the row object carries the new choices; nothing here reloads
            // the grid's data.
            _parameterLevelConfig.SelectedParameterTypeOption = SelectedParameterTypeOption;
            _parameterLevelConfig.SelectedAccessiblityLevel = SelectedAccessiblityLevel;
            _parameterLevelConfig.SelectedVisiblity = SelectedVisiblity;
            // The row's four ids pick the single record the service updates.
            OEMProductGroupParameters_Dummy row = _parameterLevelConfig.OEMProductGroupParameters_Dummy;
            IOEMGroupProductParameterService service = new OEMGroupProductParameterService();
            // Visibility is saved as true only for the exact string "Yes". The comparison is
            // ordinal and case-sensitive, so "yes", "No" or null all save false. An option with
            // TypeOptionId 3 and a level with Id 2 are passed as 3 and 2.
            service.UpdateOEMProductGroupParameter(row.OEMId, row.ProductId, row.GroupId, row.ParameterId,
                SelectedParameterTypeOption == null ? 0 : SelectedParameterTypeOption.TypeOptionId,
                SelectedAccessiblityLevel == null ? 0 : SelectedAccessiblityLevel.Id,
                SelectedVisiblity == "Yes");
            MessageBoxHelper.ShowLocalizedMessageAsync(_window, "S_Info", "S_Save_Successfully");
            // Closing here is what ends the dialog on OK; the message call is not awaited, so the
            // window closes without waiting for it.
            _window.Close();
        }
    }
}
