/*
 * Builds the rows of a tab listing the parameters in the selected configured product's groups of
 * the product-parameter type. The constructor filters the shared database cache by product and
 * group type, collects the group parameters, and turns each into a ParameterConfig. Each
 * ParameterConfig carries the parameter's details, its type's options and a default option. Rows
 * are added one by one to ParameterConfigList, an observable collection, so a bound view sees each
 * addition.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.ProjectEditor
{
    public class NGProductParameterTabViewModel : TabViewModelBase
    {
        #region Private Fields

        private ConfiguredProductListViewModel _configuredProductListViewModel;
        private List<Model.GroupParameterDetail> _productParameterList;
        private List<Model.ParameterTypeOptionDetail> _parameterTypeOptionList;
        private ObservableCollection<ParameterConfig> _parameterConfigList;

        #endregion

        #region Constructor
        /// <summary>
        /// Each setter notifies only when a new reference is assigned; in-place changes to these
        /// lists are not announced by them.
        /// </summary>
        public List<Model.GroupParameterDetail> ProductParameterList { get { return _productParameterList; } set { if (_productParameterList == value) return; _productParameterList = value; RaisePropertyChanged("ProductParameterList"); } }
        public List<Model.ParameterTypeOptionDetail> ParameterTypeOptionList { get { return _parameterTypeOptionList; } set { if (_parameterTypeOptionList == value) return; _parameterTypeOptionList = value; RaisePropertyChanged("ParameterTypeOptionList"); } }
        public ObservableCollection<ParameterConfig> ParameterConfigList { get { return _parameterConfigList; } set { if (_parameterConfigList == value) return; _parameterConfigList = value; RaisePropertyChanged("ParameterConfigList"); } }
        /// <summary>
        /// Nothing is read from the cache here, so Header and the lists remain null.
        /// </summary>
        public NGProductParameterTabViewModel(MainViewModel mainViewModel) : base(mainViewModel)
        {

        }

        /// <summary>
        /// Selected on the passed list view model must be non-null, because its ProductId drives
        /// the group filter.
        /// </summary>
        public NGProductParameterTabViewModel(MainViewModel mainViewModel, MetroWindow window, ConfiguredProductListViewModel configuredProductListViewModel)
            : base(mainViewModel)
        {
            this.Header = "ng product parameter";
            this._configuredProductListViewModel = configuredProductListViewModel;
            this.ParameterConfigList = new ObservableCollection<ParameterConfig>();
            // GroupId.Value throws InvalidOperationException if a group matching the product and
            // type lacks a GroupId.
            var productGroupList = mainViewModel.DatabaseCache.ProductGroupList.Where(p => p.ProductId == this._configuredProductListViewModel.Selected.ProductId && p.GroupTypeId == Convert.ToInt32(Honeywell.TalriVan.HP3000SmartClient.Common.Enumaration.NGPropertyGroupType.Productparameters)).Select(p => p.GroupId.Value).ToList();
            this.ProductParameterList = mainViewModel.DatabaseCache.GroupParameterList.Where(p => productGroupList.Contains(p.GroupId)).ToList();

            this.ParameterConfigList.Clear();
            if (this.ProductParameterList != null && this.ProductParameterList.Count > 0)
            {
                foreach (Model.GroupParameterDetail ppd in this.ProductParameterList)
                {
                    ParameterConfig pc = new ParameterConfig();
                    // ParameterDetail is null when no cached parameter matches ppd.ParameterId.
                    pc.ParameterDetail = mainViewModel.DatabaseCache.ParameterList.Where(p => p.Id == ppd.ParameterId).FirstOrDefault();
                    pc.ParameterTypeOptionList = mainViewModel.DatabaseCache.ParameterTypeOptionList.Where(p => p.ParameterTypeId == ppd.ParameterTypeId).ToList();
                    // With options [A, B] for the parameter's type, A is preselected; an empty
                    // option list leaves the selection unset.
                    if (pc.ParameterTypeOptionList != null && pc.ParameterTypeOptionList.Count > 0)
                        pc.SelectedParameterTypeOption = pc.ParameterTypeOptionList[0];
                    // Rows stay in the order in which GroupParameterList yields them.
                    this.ParameterConfigList.Add(pc);
                }

                var sortedList = this.ParameterConfigList.OrderBy(p => p.ParameterDetail.Name);
            }
        }
      #endregion

    }
}
