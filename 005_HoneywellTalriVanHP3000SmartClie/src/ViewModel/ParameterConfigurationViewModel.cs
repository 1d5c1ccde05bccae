/*
 * Builds the data for a popup that lists every parameter of the product selected in a
 * ConfiguredProductListViewModel, each paired with its type options. The constructor walks the
 * database cache from the product to its groups, from those groups to their group parameters, and
 * from each group parameter to its parameter record and options. The result is one ParameterConfig
 * per group parameter, and the OK command only closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using GalaSoft.MvvmLight.Command;
using MahApps.Metro.Controls;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel.ProjectEditor;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class ParameterConfigurationViewModel : PopupWindowViewModelBase
    {
        private ConfiguredProductListViewModel _configuredProductListViewModel;

        private RelayCommand _okCommand;
        /// <summary>
        /// Group-parameter rows for the selected product, filled once by the constructor and read
        /// only to build ParameterConfigList.
        /// </summary>
        private List<GroupParameterDetail> _productParameterList;
        private List<ParameterTypeOptionDetail> _parameterTypeOptionList;
        /// <summary>
        /// An ObservableCollection raises a change event for each Add, so a bound view updates as
        /// entries are appended.
        /// </summary>
        private ObservableCollection<ParameterConfig> _parameterConfigList;
        public RelayCommand ProductMouseDoubleClickCommand { get; set; }
        public RelayCommand OkCommand
        {
            get { return _okCommand ?? (_okCommand = new RelayCommand(OK_Click)); }
        }


        public List<GroupParameterDetail> ProductParameterList
        {
            get { return _productParameterList; }
            set
            {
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



        #region Constructors

        public ParameterConfigurationViewModel()
            : base(null, null)
        {
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public ParameterConfigurationViewModel(MainViewModel mainViewModel, ParameterConfigurationView window, ConfiguredProductListViewModel configuredProductListViewModel)
            : base(mainViewModel, window)
        {
            _configuredProductListViewModel = configuredProductListViewModel;
            ParameterConfigList = new ObservableCollection<ParameterConfig>();
            // Collects the group ids of the selected product. Selected must be non-null, and
            // GroupId.Value throws if any matching row has a null GroupId.
            var productGroupList = mainViewModel.DatabaseCache.ProductGroupList.Where(p => p.ProductId == _configuredProductListViewModel.Selected.ProductId).Select(p => p.GroupId.Value).ToList();
            // Keeps the group parameters whose GroupId is in that set, in cache order. For
            // example, a product in groups 3 and 5 gets every parameter row of both groups, and a
            // parameter listed in both groups appears twice.
            ProductParameterList = mainViewModel.DatabaseCache.GroupParameterList.Where(p => productGroupList.Contains(p.GroupId)).ToList();

            ParameterConfigList.Clear();
            if (ProductParameterList != null && ProductParameterList.Count > 0)
            {
                foreach (GroupParameterDetail ppd in ProductParameterList)
                {
                    var parametet = new ParameterConfig();
                    // FirstOrDefault leaves ParameterDetail null when no parameter has this id;
                    // the entry is still added to the list.
                    parametet.ParameterDetail = mainViewModel.DatabaseCache.ParameterList.Where(p => p.Id == ppd.ParameterId).FirstOrDefault();
                    parametet.ParameterTypeOptionList = mainViewModel.DatabaseCache.ParameterTypeOptionList.Where(p => p.ParameterTypeId == ppd.ParameterTypeId).ToList();
                    // Selects the first option in cache order by default; with no options the
                    // selection keeps ParameterConfig's default value.
                    if(parametet.ParameterTypeOptionList != null && parametet.ParameterTypeOptionList.Count>0)
                        parametet.SelectedParameterTypeOption = parametet.ParameterTypeOptionList[0];

                    ParameterConfigList.Add(parametet);
                }
            }
        }

        private void OK_Click()
        {
            // Close belongs to the base class, which was given the window; nothing is saved before
            // closing.
            this.Close();
        }

        #endregion // Constructors
    }

    public class d2
    {
    }
}
