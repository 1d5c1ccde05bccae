/*
 * Holds the editable settings for one parameter as a grid row: the parameter itself, the lists of
 * default-value options, accessibility levels and visibility choices, and the entry selected in
 * each. Every setter stores its value and raises PropertyChanged with the property name, so bound
 * views refresh whenever a list or selection is replaced. ParameterLevelSettingsViewModel creates
 * one instance per parameter, fills the lists and picks the first entry of each, and its Save
 * later reads the selections back.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model;
using GalaSoft.MvvmLight;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class ParameterLevelConfig : ViewModelBase
    {
        #region Enum

        /// <summary>
        /// The enum names become the visibility list entries through ToString, and the values 1 and
        /// 0 match what Save writes for "Yes" and for anything else.
        /// </summary>
        public enum ParameterVisiblity
        {
            Yes = 1,
            No = 0
        }

        #endregion

        #region Private Member(s)

        /// <summary>
        /// Save reads ParameterId from this object for every row, so it is expected to be set
        /// before saving.
        /// </summary>
        private Parameters_Dummy _parameters_Dummy;
        private OEMProductGroupParameters_Dummy _oEMProductGroupParameters_Dummy;
        private List<AccessibilityLevel> _accessibilityLevelList;
        /// <summary>
        /// Holds only the options whose ParameterTypeId matches the parameter's type, as filtered
        /// by the settings view model.
        /// </summary>
        private List<ParameterTypeOptionDetail> _parameterTypeOptionList;
        private ParameterTypeOptionDetail _selectedParameterTypeOption;
        private AccessibilityLevel _selectedAccessiblityLevel;
        /// <summary>
        /// Stores the chosen entry as text ("Yes" or "No"), not as the enum, and Save compares it
        /// with the literal "Yes".
        /// </summary>
        private string _selectedVisiblity;
        private List<string> _visibilityList;

        #endregion
        #region Public Member(s)

        public List<string> VisibilityList
        {
            get
            {
                return _visibilityList;
            }
            set
            {
                _visibilityList = value;
                // The string passed must match the property name exactly, or bound controls do not
                // refresh.
                RaisePropertyChanged("VisibilityList");
            }
        }
        public Parameters_Dummy Parameters_Dummy
        {
            get
            {
                return _parameters_Dummy;
            }
            set
            {
                _parameters_Dummy = value;
                RaisePropertyChanged("Parameters_Dummy");
            }
        }
        public List<ParameterTypeOptionDetail> ParameterTypeOptionList
        {
            get
            {
                return _parameterTypeOptionList;
            }
            set
            {
                // Assigning the same list again returns early, so no change notification is
                // raised.
                if (_parameterTypeOptionList == value)
                {
                    return;
                }

                _parameterTypeOptionList = value;

                RaisePropertyChanged("ParameterTypeOptionList");
            }
        }
        public List<AccessibilityLevel> AccessibilityLevelList
        {
            get
            {
                return _accessibilityLevelList;
            }
            set
            {
                _accessibilityLevelList = value;
                RaisePropertyChanged("AccessibilityLevelList");
            }
        }
        /// <summary>
        /// Save writes this option's TypeOptionId as the default value, or 0 while it is null.
        /// </summary>
        public ParameterTypeOptionDetail SelectedParameterTypeOption
        {
            get
            {
                return _selectedParameterTypeOption;
            }
            set
            {
                // The comparison uses the == defined for ParameterTypeOptionDetail, and an equal
                // value raises no notification.
                if (_selectedParameterTypeOption == value)
                {
                    return;
                }
                _selectedParameterTypeOption = value;
                RaisePropertyChanged("SelectedParameterTypeOption");
            }
        }
        /// <summary>
        /// Save writes this level's Id, or 0 while it is null.
        /// </summary>
        public AccessibilityLevel SelectedAccessiblityLevel
        {
            get
            {
                return _selectedAccessiblityLevel;
            }
            set
            {
                if (_selectedAccessiblityLevel == value)
                {
                    return;
                }
                _selectedAccessiblityLevel = value;
                RaisePropertyChanged("SelectedAccessiblityLevel");
            }
        }
        public string SelectedVisiblity
        {
            get
            {
                return _selectedVisiblity;
            }
            set
            {
                _selectedVisiblity = value;
                RaisePropertyChanged("SelectedVisiblity");
            }
        }
        public OEMProductGroupParameters_Dummy OEMProductGroupParameters_Dummy
        {
            get
            {
                return _oEMProductGroupParameters_Dummy;
            }
            set
            {
                _oEMProductGroupParameters_Dummy = value;
                RaisePropertyChanged("OEMProductGroupParameters_Dummy");
            }
        }

        #endregion
    }
}
