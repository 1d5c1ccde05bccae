/*
 * Builds the rows of a tab that shows the parameters in the selected configured product's groups
 * of the system-configuration-area type. The constructor narrows the shared database cache to that
 * product's groups of this type, then to the parameters in those groups. It wraps each parameter
 * in a ParameterConfig holding the cached parameter record, the options of its parameter type and
 * a preselected first option. Those rows fill ParameterConfigList, which raises collection-change
 * events as they are added.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel.ProjectEditor;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.ProjectEditor
{
    public class NGSystemParameterTabViewModel : TabViewModelBase
    {
      #region Private Fields

        private ConfiguredProductListViewModel _configuredProductListViewModel;
        private List<Model.GroupParameterDetail> _productParameterList;
        private List<Model.ParameterTypeOptionDetail> _parameterTypeOptionList;
        private ObservableCollection<ParameterConfig> _parameterConfigList;

      #endregion

       #region Constructor
        /// <summary>
        /// A change is raised only when a different reference is assigned; adding to or removing
        /// from these lists leaves bindings on them unaware.
        /// </summary>
        public List<Model.GroupParameterDetail> ProductParameterList { get { return _productParameterList; } set { if (_productParameterList == value) return; _productParameterList = value; RaisePropertyChanged("ProductParameterList"); } }
        public List<Model.ParameterTypeOptionDetail> ParameterTypeOptionList { get { return _parameterTypeOptionList; } set { if (_parameterTypeOptionList == value) return; _parameterTypeOptionList = value; RaisePropertyChanged("ParameterTypeOptionList"); } }
        public ObservableCollection<ParameterConfig> ParameterConfigList { get { return _parameterConfigList; } set { if (_parameterConfigList == value) return; _parameterConfigList = value; RaisePropertyChanged("ParameterConfigList"); } }


        /// <summary>
        /// This overload reads nothing from the cache, so Header and all lists stay null.
        /// </summary>
        public NGSystemParameterTabViewModel(MainViewModel mainViewModel): base(mainViewModel)
        {

        }
        /// <summary>
        /// Requires configuredProductListViewModel.Selected to be non-null, since its ProductId is
        /// used in the group filter below.
        /// </summary>
        public NGSystemParameterTabViewModel(MainViewModel mainViewModel,MetroWindow window, ConfiguredProductListViewModel configuredProductListViewModel)
            : base(mainViewModel)
        {
            this.Header = "ng system parameter";
            this._configuredProductListViewModel = configuredProductListViewModel;
            this.ParameterConfigList = new ObservableCollection<ParameterConfig>();
            // Value throws if any matching group has a null GroupId, so such a group stops
            // construction.
            var productGroupList = mainViewModel.DatabaseCache.ProductGroupList.Where(p => p.ProductId == this._configuredProductListViewModel.Selected.ProductId && p.GroupTypeId == Convert.ToInt32(Honeywell.TalriVan.HP3000SmartClient.Common.Enumaration.NGPropertyGroupType.SystemConfigurationArea)).Select(p=>p.GroupId.Value).ToList();
            this.ProductParameterList = mainViewModel.DatabaseCache.GroupParameterList.Where(p => productGroupList.Contains(p.GroupId)).ToList();

            this.ParameterConfigList.Clear();
            if (this.ProductParameterList != null && this.ProductParameterList.Count > 0)
            {
                foreach (Model.GroupParameterDetail ppd in this.ProductParameterList)
                {
                    ParameterConfig pc = new ParameterConfig();
                    // When the cache holds no parameter with this Id, ParameterDetail ends up
                    // null.
                    pc.ParameterDetail = mainViewModel.DatabaseCache.ParameterList.Where(p => p.Id == ppd.ParameterId).FirstOrDefault();
                    pc.ParameterTypeOptionList = mainViewModel.DatabaseCache.ParameterTypeOptionList.Where(p => p.ParameterTypeId == ppd.ParameterTypeId).ToList();
                    // A type with options [X, Y] gets X as its default; a type without options
                    // leaves SelectedParameterTypeOption unset.
                    if (pc.ParameterTypeOptionList != null && pc.ParameterTypeOptionList.Count > 0)
                        pc.SelectedParameterTypeOption = pc.ParameterTypeOptionList[0];
                    // Rows stay in GroupParameterList order.
                    this.ParameterConfigList.Add(pc);
                }

                var sortedList = this.ParameterConfigList.OrderBy(p => p.ParameterDetail.Name);
            }
        }
      #endregion
    }
}
