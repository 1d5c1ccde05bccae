/*
 * Builds the parameter rows for the legacy product dialog from cached database lists, all inside
 * the constructor. The selected product of the passed list gives its product groups, and those
 * groups give their group parameters. Each group parameter becomes a ParameterConfig that holds
 * its parameter detail and the options of its parameter type, with the first option preselected.
 * The rows are then sorted by parameter name and published through ParameterConfigList.
 */
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.ProjectEditor
{
    public class LegacyProductParameterViewModel : PopupWindowViewModelBase
    {
        #region Private Fields

        
        ConfiguredProductListViewModel _configuredProductListViewModel;

        List<GroupParameterDetail> _productParameterList;
        List<ParameterTypeOptionDetail> _parameterTypeOptionList;

        ObservableCollection<ParameterConfig> _parameterConfigList;

        #endregion

        #region Parameter properties

        public List<GroupParameterDetail> ProductParameterList
        {
            get { return _productParameterList; }
            set 
            {
                // A reference check, so assigning the same list again raises nothing, while a
                // different list with equal contents still notifies.
                if (_productParameterList == value)
                    return;
                    _productParameterList = value;
                    RaisePropertyChanged("ProductParameterList");
            }
        }

        public List<ParameterTypeOptionDetail> ParameterTypeOptionList
        {
            get { return _parameterTypeOptionList; }
            set
            {
                if (_parameterTypeOptionList == value)
                    return;
                _parameterTypeOptionList = value;
                RaisePropertyChanged("ParameterTypeOptionList");
            }
        }

        public ObservableCollection<ParameterConfig> ParameterConfigList
        {
            get { return _parameterConfigList; }
            set
            {
                if (_parameterConfigList == value)
                    return;
                _parameterConfigList = value;
                RaisePropertyChanged("ParameterConfigList");
            }
        }
        #endregion

        public LegacyProductParameterViewModel(MainViewModel mainViewModel, MetroWindow window, ConfiguredProductListViewModel configuredProductListViewModel)
            : base(mainViewModel, window)
        {
            _configuredProductListViewModel = configuredProductListViewModel;
            // A fresh collection is assigned first, so the loop below can add into
            // _parameterConfigList directly.
            ParameterConfigList = new ObservableCollection<ParameterConfig>();

            // Requires a product to be selected in the passed list. Example: if product 7 belongs
            // to groups 2 and 5, groupIdsList becomes [2, 5], and every cached group parameter
            // with GroupId 2 or 5 becomes a row. A parameter listed in both groups therefore
            // appears twice.
            List<ProductGroupDetail> productGroupList = mainViewModel.DatabaseCache.ProductGroupList.Where(p => p.ProductId == _configuredProductListViewModel.Selected.ProductId).ToList();
            List<int> groupIdsList = productGroupList.Select(x => (int)x.GroupId).ToList();

            // Where followed by ToList yields an empty list when nothing matches, and the loop is
            // then skipped, leaving ParameterConfigList empty.
            ProductParameterList = mainViewModel.DatabaseCache.GroupParameterList.Where(p => groupIdsList.Contains(p.GroupId)).ToList();

            _parameterConfigList.Clear();
            if (ProductParameterList != null && ProductParameterList.Count > 0)
            {
                foreach (var ppd in ProductParameterList)
                {
                    ParameterConfig parameterConfig = new ParameterConfig();
                    // FirstOrDefault leaves ParameterDetail null when no cached parameter has this
                    // id. Such rows get a null sort key, and the default string ordering places
                    // them first.
                    parameterConfig.ParameterDetail = mainViewModel.DatabaseCache.ParameterList.Where(p => p.Id == ppd.ParameterId).FirstOrDefault();
                    parameterConfig.ParameterTypeOptionList = mainViewModel.DatabaseCache.ParameterTypeOptionList.Where(p => p.ParameterTypeId == ppd.ParameterTypeId).ToList();
                    // When the parameter type has no options, SelectedParameterTypeOption is left
                    // at its default.
                    if (parameterConfig.ParameterTypeOptionList != null && parameterConfig.ParameterTypeOptionList.Count > 0)
                        parameterConfig.SelectedParameterTypeOption = parameterConfig.ParameterTypeOptionList[0];

                    _parameterConfigList.Add(parameterConfig);
                }
                // OrderBy is stable, so rows with equal names keep their group-parameter order.
                // The sorted copy is a new reference, so the setter raises a change notification.
                ParameterConfigList = new ObservableCollection<ParameterConfig>(_parameterConfigList.OrderBy(p => p.ParameterDetail != null ? p.ParameterDetail.Name : null));
            }
        }

    }
}
