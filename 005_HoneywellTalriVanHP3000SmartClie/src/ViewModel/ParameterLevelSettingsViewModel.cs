/*
 * Builds the parameter level settings tab, with one ParameterLevelConfig row for each parameter
 * that ParameterService returns, and saves all rows back as one XML string. The constructor loads
 * the parameters once and fills each row's choice lists from the main view model's DatabaseCache,
 * then preselects the first entry of each list. Save reads the current selections from
 * ParameterLevelConfigList, turns each row into a PLS element under a PLSDtls root, and passes the
 * text to the service before showing a localized success message.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class ParameterLevelSettingsViewModel : TabViewModelBase
    {
        #region Private Member(s)

        private ParameterService _parameterService;
        private List<Parameters_Dummy> _parameterList;
        private RelayCommand _saveCommand;
        private ParameterLevelConfig _parameterLevelConfig;
        private ObservableCollection<ParameterLevelConfig> _parameterLevelConfigList;

        #endregion

        #region Public Member(s)

        /// <summary>
        /// The command is created on first access and then reused, so every binding gets the same
        /// instance that calls Save.
        /// </summary>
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

        public List<Parameters_Dummy> ParameterList
        {
            get
            {
                return _parameterList;
            }

            set
            {
                _parameterList = value;
                RaisePropertyChanged("ParameterList");
            }
        }
        public ObservableCollection<ParameterLevelConfig> ParameterLevelConfigList
        {
            get
            {
                return _parameterLevelConfigList;
            }

            set
            {
                if (_parameterLevelConfigList == value)
                {
                    return;
                }

                _parameterLevelConfigList = value;

                RaisePropertyChanged("ParameterLevelConfigList");
            }
        }

        #endregion
        #region Constructor

        public ParameterLevelSettingsViewModel(MainViewModel mainViewModel)
            : base(mainViewModel)
        {
            Header = "parameter level settings";
            ParameterLevelConfigList = new ObservableCollection<ParameterLevelConfig>();
            _parameterLevelConfig = new ParameterLevelConfig();
            _parameterService = new ParameterService();
            // The parameters are loaded only here, so later changes show up only in a new view
            // model.
            ParameterList = _parameterService.GetAllParametersForSettingDefaults();
            foreach (Parameters_Dummy pd in ParameterList)
            {
                List<string> _visList = new List<string>();
                ParameterLevelConfig parameterLevel = new ParameterLevelConfig();
                // This is a lookup by ParameterId in the same list, which returns pd unless ids
                // repeat; if two entries share id 7, both rows get the first one.
                parameterLevel.Parameters_Dummy = ParameterList.Where(p => p.ParameterId == pd.ParameterId).FirstOrDefault();
                // ToList gives each row its own list object over the same cached level items.
                parameterLevel.AccessibilityLevelList = mainViewModel.DatabaseCache.AccessibilityList.ToList();
                // Where followed by ToList returns an empty list when nothing matches, never null,
                // and an empty list leaves the selection null, which Save writes as 0.
                parameterLevel.ParameterTypeOptionList = mainViewModel.DatabaseCache.ParameterTypeOptionList.Where(p => p.ParameterTypeId == pd.ParameterTypeId).ToList();
                if (parameterLevel.ParameterTypeOptionList != null && parameterLevel.ParameterTypeOptionList.Count > 0) parameterLevel.SelectedParameterTypeOption = parameterLevel.ParameterTypeOptionList[0];
                if (parameterLevel.AccessibilityLevelList != null && parameterLevel.AccessibilityLevelList.Count > 0) parameterLevel.SelectedAccessiblityLevel = parameterLevel.AccessibilityLevelList[0];
                // "Yes" is added first, so every row starts out visible.
                _visList.Add(ParameterLevelConfig.ParameterVisiblity.Yes.ToString());
                _visList.Add(ParameterLevelConfig.ParameterVisiblity.No.ToString());
                parameterLevel.VisibilityList = _visList;
                parameterLevel.SelectedVisiblity = _visList[0];
                ParameterLevelConfigList.Add(parameterLevel);
            }
        }

        #endregion
        #region OverloadMethod(s)
        public override void Save()
        {
            // A row with ParameterId 12, option 3, level 2 and visibility "No" becomes <PLS
            // ParaId="12" DValId="3" ALId="2" Visiblity="0" />; a null SelectedVisiblity would
            // throw on ToString.
            IEnumerable<XElement> _parameterLevelSettingsList = from i in ParameterLevelConfigList
                                                                select new XElement("PLS",
                                                                    new XAttribute("ParaId", i.Parameters_Dummy.ParameterId),
                                                                    new XAttribute("DValId", i.SelectedParameterTypeOption == null ? 0 : i.SelectedParameterTypeOption.TypeOptionId),
                                                                     new XAttribute("ALId", i.SelectedAccessiblityLevel == null ? 0 : i.SelectedAccessiblityLevel.Id),
                                                                     new XAttribute("Visiblity", i.SelectedVisiblity.ToString() == "Yes" ? "1" : "0")
                                                                    );

            // The query is deferred and runs only here, when XElement enumerates it; an empty
            // collection gives an empty PLSDtls element.
            XElement _parameterLevelSettings = new XElement("PLSDtls", _parameterLevelSettingsList);
            _parameterService.UpdateParameterDefaultSettings(_parameterLevelSettings.ToString());
            // The message is reached only when the update call returns without throwing, and the
            // async call is not awaited.
            MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "S_Info", "S_Save_Successfully");
        }

        #endregion
    }
}
