/*
 * Backs the next-generation product dialog as a set of three tab view models. The constructor
 * gives each tab the same main view model, dialog window and configured product list, then adds
 * them to TabViewModelList in a fixed order: channel, product parameters, system parameters.
 * SelectedTabViewModel holds the active tab and notifies only when it changes. The three tabs are
 * also exposed as separate properties.
 */
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using MahApps.Metro.Controls;
using System.Collections.ObjectModel;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.ProjectEditor
{
    public class NextGenProductParameterConfigurerationViewModel : PopupWindowViewModelBase
    {
        #region Private Fields

        
        ConfiguredProductListViewModel _configuredProductListViewModel;

        /// <summary>
        /// Filled only in the constructor and exposed without a setter, so bindings always see this
        /// one collection instance.
        /// </summary>
        ObservableCollection<TabViewModelBase> _tabViewModelList;
        TabViewModelBase _selectedTabViewModel;

        #endregion

        #region ChannelTabviewModel

        /// <summary>
        /// Gets or sets the ChannelTabviewModel.
        /// </summary>
        /// <value>
        /// The ChannelTabviewModel.
        /// </value>
        public NGChannelTabviewModel NGChannelTabviewModel
        {
            get;
            set;
        }

        #endregion

        #region ProductParameterTabViewModel

        /// <summary>
        /// Gets or sets the ProductParameterTabViewModel.
        /// </summary>
        /// <value>
        /// The ProductParameterTabViewModel.
        /// </value>
        public NGProductParameterTabViewModel NGProductParameterTabViewModel
        {
            get;
            set;
        }

        #endregion

        #region SystemParameterTabViewModel

        /// <summary>
        /// Gets or sets the SystemParameterTabViewModel.
        /// </summary>
        /// <value>
        /// The SystemParameterTabViewModel.
        /// </value>
        public NGSystemParameterTabViewModel NGSystemParameterTabViewModel
        {
            get;
            set;
        }

        #endregion

        #region TabViewModelList

        public ObservableCollection<TabViewModelBase> TabViewModelList
        {
            get { return _tabViewModelList; }
        }
        #endregion

        #region SelectedTabViewModel

        public TabViewModelBase SelectedTabViewModel
        {
            get { return _selectedTabViewModel; }
            set
            {
                // A reference check on the tab, so choosing the tab that is already active raises
                // nothing.
                if (_selectedTabViewModel == value)
                    return;
                _selectedTabViewModel = value;
                base.RaisePropertyChanged("SelectedTabViewModel");
            }
        }
        #endregion

        #region ConfiguredProductListViewModel

        /// <summary>
        /// Gets or sets the ConfiguredProductListViewModel.
        /// </summary>
        /// <value>
        /// The ConfiguredProductListViewModel.
        /// </value>
        public ConfiguredProductListViewModel ConfiguredProductListViewModel
        {
            get { return _configuredProductListViewModel; }
            set
            {

                // Replacing this after construction does not reach the three tabs, which keep the
                // list passed to the constructor.
                _configuredProductListViewModel = value;
                base.RaisePropertyChanged("ConfiguredProductListViewModel");
            }
        }
        #endregion

        public NextGenProductParameterConfigurerationViewModel(MainViewModel mainViewModel, MetroWindow window, ConfiguredProductListViewModel configuredProductListViewModel)
            : base(mainViewModel, window)
        {
            // Created before the tabs, because TabViewModelList is read through this field when
            // they are added.
            _tabViewModelList = new ObservableCollection<TabViewModelBase>();
            ConfiguredProductListViewModel = configuredProductListViewModel;
            // Every tab gets the constructor's list argument rather than the property value, and
            // the dialog window as its own window.
            NGChannelTabviewModel = new NGChannelTabviewModel(mainViewModel, window, configuredProductListViewModel);
            NGProductParameterTabViewModel = new NGProductParameterTabViewModel(mainViewModel, window, configuredProductListViewModel);
            NGSystemParameterTabViewModel = new NGSystemParameterTabViewModel(mainViewModel, window, configuredProductListViewModel);
            
            // The add order sets the collection order; the dialog's channel tab is at index 0.
            TabViewModelList.Add(NGChannelTabviewModel);
            TabViewModelList.Add(NGProductParameterTabViewModel);
            TabViewModelList.Add(NGSystemParameterTabViewModel);
        }
    }
}
