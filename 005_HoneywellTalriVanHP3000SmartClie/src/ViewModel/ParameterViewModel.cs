/*
 * View model for the parameters tab, showing MainViewModel.DatabaseCache.ParameterList either as a
 * grid or as tiles. The displayed ParameterList starts as the cache list itself. Each change to
 * SearchParameterText rebuilds it from the cache with a case-insensitive name match. Adding,
 * editing and the details command all open the same modal ParameterDetailsView; IsInEditMode is
 * set just before it opens to tell add from edit.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using System.Collections.Generic;
    using Honeywell.TalriVan.HP3000SmartClient.Model;
    using GalaSoft.MvvmLight.Command;
    using System.Windows;
    using Honeywell.TalriVan.HP3000SmartClient.Utilities;
    using System.Linq;
    using Honeywell.TalriVan.HP3000SmartClient.Views;

    public class ParameterViewModel : TabViewModelBase
    {
        #region Private Data Members

        private string _searchParameterText;
        private ParameterDetail _selectedParameter;
        private List<ParameterDetail> _parameterList;

        #endregion

        #region Private Commands

        /// <summary>
        /// TileVisibility and GridVisibility setters have no equality check, so every assignment
        /// raises a notification. Hidden, unlike Collapsed, keeps the element's layout space.
        /// </summary>
        private Visibility _tileVisibility;
        public Visibility TileVisibility
        {
            get { return _tileVisibility; }
            set
            {
                _tileVisibility = value;
                RaisePropertyChanged("TileVisibility");
            }
        }

        private Visibility _gridVisibility;
        public Visibility GridVisibility
        {
            get { return _gridVisibility; }
            set
            {
                _gridVisibility = value;
                RaisePropertyChanged("GridVisibility");
            }
        }

        #endregion

        #region Public Data Members

        private string _toggleToolTip;

        public string ToggleToolTip
        {
            get { return _toggleToolTip; }
            set
            {
                _toggleToolTip = value;
                RaisePropertyChanged("ToggleToolTip");
            }
        }

        private RelayCommand _toggleCommand;
        public RelayCommand ToggleCommand
        {
            get { return _toggleCommand ?? (_toggleCommand = new RelayCommand(ToggleView)); }
        }
        /// <summary>
        /// Assigned on every search change; the setter always raises ParameterList even for the
        /// same list.
        /// </summary>
        public List<ParameterDetail> ParameterList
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
        /// <summary>
        /// The filter runs only when the text actually changes, after SearchParameterText is
        /// raised.
        /// </summary>
        public string SearchParameterText
        {
            get
            {
                return _searchParameterText;
            }
            set
            {
                if (_searchParameterText == value)
                {
                    return;
                }

                _searchParameterText = value;
                RaisePropertyChanged("SearchParameterText");
                FilterParameterList();
            }
        }
        /// <summary>
        /// Returns the shared cache list by reference, so whatever the cache holds at call time is
        /// the unfiltered source for filtering.
        /// </summary>
        public List<ParameterDetail> ParametertListCache
        {
            get
            {
                return MainViewModel.DatabaseCache.ParameterList;
            }
        }

        public ParameterDetail SelectedParameter
        {
            get { return _selectedParameter; }
            set
            {
                if (_selectedParameter == value)
                {
                    return;
                }

                _selectedParameter = value;

                RaisePropertyChanged("SelectedParameter");
            }
        }

        private RelayCommand _showDetailsCommand;
        public RelayCommand ShowDetailsCommand
        {
            get { return _showDetailsCommand ?? (_showDetailsCommand = new RelayCommand(ShowDetailViewPopup)); }
        }

        #endregion

        #region Constructor

        public ParameterViewModel() : base(null)
        {

        }

        /// <summary>
        /// Starts in grid mode with tiles hidden; ToggleToolTip stays null until the first toggle.
        /// </summary>
        public ParameterViewModel(MainViewModel mainViewModel)
            : base(mainViewModel)
        {
            Header = "pa_rameters";

            ParameterList = ParametertListCache;

            GridVisibility = Visibility.Visible;
            TileVisibility = Visibility.Hidden;
        }
        #endregion

        #region Public Interface
        /// <summary>
        /// Always restarts from the full cache, so a search never narrows an already filtered list.
        /// Typing "tem" and then deleting back to "t" widens the results again.
        /// </summary>
        public void FilterParameterList()
        {
            ParameterList = ParametertListCache;

            // Case-insensitive substring match under the current culture: "temp" matches
            // "Temperature" and "MAX TEMP". An empty search string makes IndexOf return 0, so
            // every parameter is kept.
            List<ParameterDetail> filteredParameters = ParameterList.Where(p => p.Name.IndexOf(_searchParameterText,0,System.StringComparison.CurrentCultureIgnoreCase) != -1).ToList();
            ParameterList = filteredParameters;
            RaisePropertyChanged("ParameterList");

        }

        /// <summary>
        /// Runs the base AddNew, then opens the details dialog with IsInEditMode false.
        /// </summary>
        public override void AddNew()
        {
            base.AddNew();
            _ShowDetailsView(false);
        }

        /// <summary>
        /// IsInEditMode is set before the details view model is constructed with a reference to
        /// this view model. The dialog is modal to the main window, so this returns only after it
        /// closes.
        /// </summary>
        private void _ShowDetailsView(bool isEdit)
        {
            IsInEditMode = isEdit;
            ParameterDetailsView parameterDetailsView = new ParameterDetailsView();
            ParameterDetailsViewModel parameterDetailsViewModel = new ParameterDetailsViewModel(MainViewModel,parameterDetailsView,this);
            parameterDetailsView.DataContext = parameterDetailsViewModel;
            parameterDetailsView.Owner = MainViewModel.Window;
            parameterDetailsView.ShowDialog();

        }

        /// <summary>
        /// Editing requires a selection; without one a localized error message is shown from the
        /// "H_Error" and "M_Select_An_Item" keys and no dialog opens.
        /// </summary>
        public override void EditSelected()
        {
            if (SelectedParameter != null)
            {
                _ShowDetailsView(true);
            }
            else
            {
                MessageBoxHelper.ShowLocalizedMessageAsync(MainViewModel.Window, "H_Error", "M_Select_An_Item");
            }
        }

        /// <summary>
        /// Flips between the two modes; the tooltip names the mode the next toggle would switch to.
        /// </summary>
        private void ToggleView()
        {
            if (TileVisibility == Visibility.Visible)
            {

                TileVisibility = Visibility.Hidden;
                GridVisibility = Visibility.Visible;
                ToggleToolTip = "Show Tile";
            }
            else
            {
                TileVisibility = Visibility.Visible;
                GridVisibility = Visibility.Hidden;
                ToggleToolTip = "Show Grid";
            }
            
        }

        /// <summary>
        /// Opens the dialog in edit mode directly, without the selection check that EditSelected
        /// makes.
        /// </summary>
        private void ShowDetailViewPopup()
        {
            _ShowDetailsView(true);
        }
        #endregion
    }
}
