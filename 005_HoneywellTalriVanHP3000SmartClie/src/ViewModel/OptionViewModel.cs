/*
 * Backs an options tab whose list of TypeOptionDetail items comes from the shared
 * MainViewModel.DatabaseCache and can be narrowed by a case-insensitive name search. The tab's
 * list starts as the cache's own collection. A search swaps in a filtered copy. When the cache
 * replaces its list, DatabaseCache_PropertyChanged swaps it back and filters again. ToggleView
 * switches between grid and tile layouts. AddNew and EditSelected open a modal
 * TypeOptionDetailsView and set IsInEditMode first, so the dialog's view model, which is handed
 * this instance, is created after the mode is known.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Controls;
using Application = System.Windows.Application;
using Binding = System.Windows.Data.Binding;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;

using GalaSoft.MvvmLight.Command;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class OptionViewModel : TabViewModelBase
    {
        private string _searchOptionText;

        private TypeOptionDetail _selectedTypeOption;
        private ObservableCollection<TypeOptionDetail> _typeOptionDetailsList;
        /// <summary>
        /// Tile and grid visibility are always set as an opposite pair, by the constructor (grid
        /// shown) and by ToggleView.
        /// </summary>
        private Visibility _tileVisibility;
        private Visibility _gridVisibility;
        /// <summary>
        /// The constructor leaves this unset, so the tooltip has no text until ToggleView first
        /// runs.
        /// </summary>
        private string _toggleToolTip;
        private RelayCommand _toggleCommand;
        private int? _optionValue;
        private string _data;
        private string _name;
        private string _createdBy;

        public RelayCommand ToggleCommand
        {
            get
            {
                // The command is created on the first read and the same instance is returned after
                // that.
                return _toggleCommand ?? (_toggleCommand = new RelayCommand(ToggleView));
            }
        }
        public string ToggleToolTip
        {
            get
            {
                return _toggleToolTip;
            }
            set
            {
                _toggleToolTip = value;
                RaisePropertyChanged(nameof(ToggleToolTip));
            }

        }

        public Visibility TileVisibility
        {
            get
            {
                return _tileVisibility;
            }
            set
            {
                _tileVisibility = value;
                RaisePropertyChanged(nameof(TileVisibility));
            }
        }

        public Visibility GridVisibility
        {
            get
            {
                return _gridVisibility;
            }
            set
            {
                _gridVisibility = value;
                RaisePropertyChanged(nameof(GridVisibility));
            }
        }
        public ObservableCollection<TypeOptionDetail> TypeOptionDetailsList
        {
            get { return _typeOptionDetailsList; }
            set
            {
                _typeOptionDetailsList = value;
                RaisePropertyChanged(nameof(TypeOptionDetailsList));
            }
        }
        public string SearchOptionText
        {
            get { return _searchOptionText; }
            set
            {
                // Setting the same text again returns here, so no re-filter and no notification
                // happen.
                if (_searchOptionText == value)
                    return;

                _searchOptionText = value;
                RaisePropertyChanged(nameof(SearchOptionText));
                // Each real change to the text rebuilds the visible list at once.
                FilterOptionList();
            }
        }

        public TypeOptionDetail SelectedTypeOption
        {
            get { return _selectedTypeOption; }
            set
            {
                if (_selectedTypeOption == value)
                    return;

                _selectedTypeOption = value;
                RaisePropertyChanged(nameof(SelectedTypeOption));
            }
        }

        public int? OptionValue
        {
            get { return _optionValue; }
            set
            {
                if (_optionValue != value)
                {
                    _optionValue = value;
                    RaisePropertyChanged(nameof(OptionValue));
                }
            }
        }

        public string Data
        {
            get { return _data; }
            set
            {
                if (value != _data)
                {
                    _data = value;
                    RaisePropertyChanged(nameof(Data));
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        public string CreatedBy
        {
            get { return _createdBy; }
            set
            {
                if (value != _createdBy)
                {
                    _createdBy = value;
                    RaisePropertyChanged(nameof(CreatedBy));
                }
            }
        }

        /// <summary>
        /// Passes null to the base and skips everything the other constructor does: no cache
        /// subscription, no list, and no visibility defaults.
        /// </summary>
        public OptionViewModel() : base(null)
        {
        }

        public OptionViewModel(MainViewModel mainViewModel) : base(mainViewModel)
        {
            Header = "_options";
            // The cache keeps a reference to this handler, so the cache can push list replacements
            // into this tab for as long as the cache lives.
            MainViewModel.DatabaseCache.PropertyChanged += DatabaseCache_PropertyChanged;
            // This is the cache's collection instance itself, not a copy, so until a search runs,
            // edits to that collection show up here directly.
            TypeOptionDetailsList = mainViewModel.DatabaseCache.TypeOptionDetailsList;
            GridVisibility = Visibility.Visible;
            TileVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// Any replacement of the cache list swaps in the full cache collection, filtered again
        /// when a SearchOptionText is entered.
        /// </summary>
        private void DatabaseCache_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TypeOptionDetailsList")
            {
                TypeOptionDetailsList = MainViewModel.DatabaseCache.TypeOptionDetailsList;
                if (!string.IsNullOrEmpty(_searchOptionText))
                    FilterOptionList();
            }
        }
        public override void ShowDetails()
        {
            base.ShowDetails();
        }
        private void ToggleView()
        {
            if (TileVisibility == Visibility.Visible)
            {
                // The tooltip names the layout the next click will switch to. In tile view it
                // reads "Show Grid", and going back to grid sets it to "Show Tile".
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
        
        public void FilterOptionList()
        {
            // Filters the full cache list, not the current view, so widening the search brings
            // items back. Example: names "Alpha", "alphabet" and "Beta" with text "ALP" keep the
            // first two. An empty string matches every name, because IndexOf with an empty value
            // returns the start index 0.
            var filterOptionList = MainViewModel.DatabaseCache.TypeOptionDetailsList.Where(p => p.Name.IndexOf(_searchOptionText, 0, StringComparison.CurrentCultureIgnoreCase) != -1).ToList();
            // The matches go into a new collection, so the cache's collection is never changed by
            // filtering.
            TypeOptionDetailsList = new ObservableCollection<TypeOptionDetail>(filterOptionList);
            RaisePropertyChanged(nameof(TypeOptionDetailsList));
        }

        public override void AddNew()
        {
            // Opens the dialog in add mode, with IsInEditMode false.
            _ShowDetailsView(false);
        }

      
        private void _ShowDetailsView(bool isEdit)
        {
            // Must be set before the dialog view model is built, because that view model receives
            // this instance.
            IsInEditMode = isEdit;
            var typeOptionDetailsView = new TypeOptionDetailsView();
            var typeOptionDetailsViewModel = new TypeOptionDetailsViewModel(MainViewModel, typeOptionDetailsView, this);
            typeOptionDetailsView.DataContext = typeOptionDetailsViewModel;
            typeOptionDetailsView.Owner = MainViewModel.Window;
            // ShowDialog blocks until the dialog closes. Setting the owner keeps the dialog above
            // the main window.
            typeOptionDetailsView.ShowDialog();
        }

        public override void EditSelected()
        {
            // With no selection, editing does nothing and no dialog opens.
            if (SelectedTypeOption != null)
            {
                Name = SelectedTypeOption.Name;
                SelectedTypeOption.Id = SelectedTypeOption.Id;
                IsInEditMode = true;
                _ShowDetailsView(IsInEditMode);
            }

        }
    }
}
