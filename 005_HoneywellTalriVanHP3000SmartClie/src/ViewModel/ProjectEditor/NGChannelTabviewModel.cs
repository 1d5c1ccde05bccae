/*
 * Builds the rows of a tab that lists the general parameters of the currently selected configured
 * product. The constructor reads the shared database cache. It picks the product's groups of the
 * general-parameter type, gathers the parameters of those groups, and wraps each in a
 * ParameterConfig with its type options and a preselected first option. The finished rows end up
 * in ParameterConfigList, whose setter announces the new collection through property-change
 * notification.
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
    public class NGChannelTabviewModel : TabViewModelBase
    {
      #region Private Fields

        private ConfiguredProductListViewModel _configuredProductListViewModel;
        private List<Model.GroupParameterDetail> _productParameterList;
        private List<Model.ParameterTypeOptionDetail> _parameterTypeOptionList;
        private ObservableCollection<ParameterConfig> _parameterConfigList;

      #endregion

       #region Constructor
        /// <summary>
        /// These setters raise a change only when a different list reference is assigned, so
        /// editing a list in place sends no notification from here.
        /// </summary>
        public List<Model.GroupParameterDetail> ProductParameterList { get { return _productParameterList; } set { if (_productParameterList == value) return; _productParameterList = value; RaisePropertyChanged("ProductParameterList"); } }
        public List<Model.ParameterTypeOptionDetail> ParameterTypeOptionList { get { return _parameterTypeOptionList; } set { if (_parameterTypeOptionList == value) return; _parameterTypeOptionList = value; RaisePropertyChanged("ParameterTypeOptionList"); } }
        public ObservableCollection<ParameterConfig> ParameterConfigList { get { return _parameterConfigList; } set { if (_parameterConfigList == value) return; _parameterConfigList = value; RaisePropertyChanged("ParameterConfigList"); } }
        /// <summary>
        /// configuredProductListViewModel.Selected must be non-null, because its ProductId is read
        /// while filtering the cache.
        /// </summary>
        public NGChannelTabviewModel(MainViewModel mainViewModel, MetroWindow window, ConfiguredProductListViewModel configuredProductListViewModel)
            : base(mainViewModel)
        {
            this.Header = "ng channel"; ;
            this._configuredProductListViewModel = configuredProductListViewModel;
            this.ParameterConfigList = new ObservableCollection<ParameterConfig>();
            var ProductGroupList1 = mainViewModel.DatabaseCache.ProductGroupList.Where(p => p.ProductId == this._configuredProductListViewModel.Selected.ProductId && p.GroupTypeId == Convert.ToInt32(Honeywell.TalriVan.HP3000SmartClient.Common.Enumaration.NGPropertyGroupType.Generalparameters)).ToList();
            // Value throws InvalidOperationException if any matched group has no GroupId, so every
            // general-parameter group of the product must carry one.
            var groupIdsList = ProductGroupList1.Select(x => x.GroupId.Value).ToList();
            this.ProductParameterList = mainViewModel.DatabaseCache.GroupParameterList.Where(p => groupIdsList.Contains(p.GroupId)).ToList();
            this.ParameterConfigList.Clear();
            if (this.ProductParameterList != null && this.ProductParameterList.Count > 0)
            {
                foreach (Model.GroupParameterDetail ppd in this.ProductParameterList)
                {
                    ParameterConfig pc = new ParameterConfig();
                    // FirstOrDefault leaves ParameterDetail null when no cached parameter has this
                    // Id.
                    pc.ParameterDetail = mainViewModel.DatabaseCache.ParameterList.Where(p => p.Id == ppd.ParameterId).FirstOrDefault();
                    pc.ParameterTypeOptionList = mainViewModel.DatabaseCache.ParameterTypeOptionList.Where(p => p.ParameterTypeId == ppd.ParameterTypeId).ToList();
                    // The first matching option becomes the default. For example, with options [A,
                    // B] for the parameter's type, A is selected; with no options the selection
                    // stays unset.
                    if (pc.ParameterTypeOptionList != null && pc.ParameterTypeOptionList.Count > 0)
                        pc.SelectedParameterTypeOption = pc.ParameterTypeOptionList[0];
                    this.ParameterConfigList.Add(pc);
                }

                // The rows are replaced by a copy ordered by name; a row with no ParameterDetail
                // sorts first.
                this.ParameterConfigList = new ObservableCollection<ParameterConfig>(this.ParameterConfigList.OrderBy(p => p.ParameterDetail != null ? p.ParameterDetail.Name : null));
            }
        }

        /// <summary>
        /// This overload loads nothing from the cache, so Header and all three lists stay null.
        /// </summary>
        public NGChannelTabviewModel(MainViewModel mainViewModel) : base(mainViewModel)
        {

        }
      #endregion
    }
}
