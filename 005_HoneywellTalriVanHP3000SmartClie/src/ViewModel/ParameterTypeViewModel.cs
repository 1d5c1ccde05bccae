using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// Lists parameter types as a grid or tiles, filters them by name and opens the details pop-up
    /// to add, view or edit one.
    /// </summary>
    public class ParameterTypeViewModel : TabViewModelBase
    {
        Model.ParameterType _selectedParameterType;
        Model.Interfaces.IParameterTypeService _parameterTypeService;
        #region Properties

        #region Command
        GalaSoft.MvvmLight.Command.RelayCommand _toggleCommand;

        public GalaSoft.MvvmLight.Command.RelayCommand ToggleCommand
        {
            get
            {
                return _toggleCommand ?? (_toggleCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ToggleView));
            }
        }

        #endregion

        #region ViewModel Properties

        List<Model.ParameterType> _parameterTypeList;
        string _searchParameterTypeText;
        Visibility _tileVisibility;
        Visibility _gridVisibility;
        string _toggleToolTip;

        #endregion

        public string ToggleToolTip
        {
            get { return _toggleToolTip; }
            set
            {
                _toggleToolTip = value;
                RaisePropertyChanged("ToggleToolTip");
            }
        }
        public Visibility TileVisibility
        {
            get { return _tileVisibility; }
            set
            {
                _tileVisibility = value;
                RaisePropertyChanged("TileVisibility");
            }
        }

        public Visibility GridVisibility
        {
            get { return _gridVisibility; }
            set
            {
                _gridVisibility = value;
                RaisePropertyChanged("GridVisibility");
            }
        }

        public List<Model.ParameterType> ParameterTypeList
        {
            get { return _parameterTypeList; }
            set
            {
                _parameterTypeList = value;
                RaisePropertyChanged("ParameterTypeList");
            }
        }

        /// <summary>
        /// Filter the list of parameter types with the string provided
        /// </summary>
        public string SearchParameterTypeText
        {
            get { return _searchParameterTypeText; }
            set
            {
                // Setting the same text again returns early, so re-binding the same value does not
                // rerun the filter.
                if (_searchParameterTypeText == value)
                    return;
                _searchParameterTypeText = value;
                RaisePropertyChanged("SearchParameterTypeText");
                FilterParameterTypeList();
            }
        }

        /// <summary>
        /// Returns the entire list of parameter types from the cache
        /// </summary>
        public List<Model.ParameterType> ParameterTypeListCache
        {
            // Returns a new list on every read, so filtering or replacing ParameterTypeList never
            // alters the cache itself.
            get { return this.MainViewModel.DatabaseCache.ParameterTypeList.ToList(); }
        }

        /// <summary>
        /// The currently selected parameter type from the list or tiles
        /// </summary>
        public Model.ParameterType SelectedParameterType
        {
            get { return _selectedParameterType; }
            set
            {
                if (_selectedParameterType == value)
                    return;
                _selectedParameterType = value;
                RaisePropertyChanged("SelectedParameterType");
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the header, list and visibility unset and passes no main view model.
        /// </summary>
        public ParameterTypeViewModel() : base(null) { }

        /// <summary>
        /// Main constructor initializes the properties
        /// </summary>
        public ParameterTypeViewModel(MainViewModel mainViewModel) : base(mainViewModel)
        {
            Header = "parameter type";
            ParameterTypeList = ParameterTypeListCache;
            // Starts in grid mode; ToggleToolTip stays unset until the first toggle.
            GridVisibility = Visibility.Visible;
            TileVisibility = Visibility.Hidden;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Filter the list of parameter types based on the search string
        /// </summary>
        public void FilterParameterTypeList()
        {
            ParameterTypeList = ParameterTypeListCache;
            // Rebuilds from a fresh cache copy each time, so narrowing then widening the search
            // never filters an already filtered list. Matching is case-insensitive and finds the
            // text anywhere in the name, e.g. "temp" matches "Max Temperature". A null search text
            // or a null name throws here.
            List<Model.ParameterType> filteredList = ParameterTypeList.Where(p => (p.Name.IndexOf(_searchParameterTypeText, 0, StringComparison.CurrentCultureIgnoreCase) != -1)).ToList();
            ParameterTypeList = filteredList;
            RaisePropertyChanged("ParameterTypeList");
        }

        /// <summary>
        /// Shows the parameter type details View
        /// </summary>
        public override void ShowDetails()
        {
            base.ShowDetails();
            _ShowDetailsView();
        }

        /// <summary>
        /// Shows the parameter type details view for entering a new parameter type
        /// </summary>
        public override void AddNew()
        {
            base.AddNew();
            _ShowDetailsView();
        }

        private void _ShowDetailsView()
        {
            ParameterTypeDetailsView parameterTypeDetailsView = new ParameterTypeDetailsView();
            ParameterTypeDetailsViewModel parameterTypeDetailsViewModel = new ParameterTypeDetailsViewModel(this.MainViewModel,parameterTypeDetailsView, this);
            parameterTypeDetailsView.DataContext = parameterTypeDetailsViewModel;
            // Setting the owner keeps the modal pop-up over the main window.
            parameterTypeDetailsView.Owner = this.MainViewModel.Window;
            // Blocks until the pop-up closes; the details view model gets this view model so it
            // can act on the list.
            parameterTypeDetailsView.ShowDialog();
        }

        /// <summary>
        /// Checks for the currently selecte item from the list or tiles to show edit screen otherwise popup message box
        /// </summary>
        public override void EditSelected()
        {
            // Editing needs a selection; otherwise the user gets an info message and no window
            // opens.
            if (SelectedParameterType != null)
            {
                // The edit flag must be set before the view is built so the details view model it
                // receives can tell edit from view.
                IsInEditMode = true;
                _ShowDetailsView();
            }
            else
            {
                MessageBoxHelper.ShowLocalizedMessageAsync(this.MainViewModel.Window, "S_Info", "M_Select_An_Item");

            }
        }

        /// <summary>
        /// Delete the selected item
        /// </summary>
        public override void DeleteSelected()
        {
            // The service is created on first delete and reused afterwards.
            if (_parameterTypeService == null)
                _parameterTypeService = new Model.Services.ParameterTypeService();
            if (SelectedParameterType != null)
            {
                // Deletion goes straight to the service with no confirmation; the list is then
                // reloaded from the service and the deleted entry is no longer selected.
                _parameterTypeService.Delete(SelectedParameterType.Id, MainViewModel.UserId);
                ParameterTypeList = _parameterTypeService.GetAllParameterTypes();
                SelectedParameterType = null;
            }
            else
            {
                // If no parameter type is selected from the list or tiles popup message box to select any item
                MessageBoxHelper.ShowLocalizedMessageAsync(this.MainViewModel.Window, "H_Error", "M_Select_An_Item");
            }
        }
        
        /// <summary>
        /// Hides Grid and Shows Tile View and viceversa on clicking on the corresponding buttons
        /// </summary>
        private void ToggleView()
        {
            // Any state other than Visible, including the Hidden start, counts as grid mode, so
            // the first toggle shows the tiles.
            if (TileVisibility == Visibility.Visible)
            {
                TileVisibility = Visibility.Hidden;
                GridVisibility = Visibility.Visible;
                // The tooltip names the view the next click will show, not the current one.
                ToggleToolTip = "Show Tile";
            }
            else
            {
                TileVisibility = Visibility.Visible;
                GridVisibility = Visibility.Hidden;
                ToggleToolTip = "Show Grid";
            }
        }

        #endregion
    }
}
