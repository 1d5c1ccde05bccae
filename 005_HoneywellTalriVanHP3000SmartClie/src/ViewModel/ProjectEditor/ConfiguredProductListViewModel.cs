/*
 * Keeps the list of configured products for the project editor and carries out actions on its
 * rows. A row reaches Selected through SelectedCommand. Copy stores a snapshot of Selected in a
 * private field, and each Paste appends a new instance built from that snapshot. A double-click
 * opens a modal parameter dialog chosen by the selected product's category. The list passes itself
 * to that dialog's view model, and the legacy view model reads Selected from it. Each row tracks
 * its own IsSelected flag and declares itself draggable with the same data type that the list
 * reports as a drop target.
 */
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.DragDropBehaviour;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using Honeywell.TalriVan.HP3000SmartClient.Views.ProjectEditor;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.ProjectEditor
{
    /// <summary>
    /// Holds the configured products and the current selection. Copy and double-click act on
    /// Selected; a double-click assumes a row has been chosen first.
    /// </summary>
    public class ConfiguredProductListViewModel : ViewModelBase, IDropable
    {
        #region Instance properties

        /// <summary>
        /// Set once in the constructor; its Window property becomes the owner of every dialog
        /// opened by a double-click.
        /// </summary>
        private MainViewModel _mainViewModel;

        public MainViewModel MainViewModel
        {
            get { return _mainViewModel; }
        }

        static ConfiguredProductListViewModel self;
        ConfiguredProductViewModel selected;

        ICommand selectedCommand;

        #endregion

        public ConfiguredProductListViewModel(MainViewModel mainViewModel)
        {
            
            _mainViewModel = mainViewModel;        
            // The list starts empty rather than null, so Paste can add to it before anything else
            // has filled it.
            _productList = new ObservableCollection<ConfiguredProductViewModel>();
            
        }

        #region ProductList

        private ObservableCollection<ConfiguredProductViewModel> _productList;
        public ObservableCollection<ConfiguredProductViewModel> ProductList
        {
            get
            {
                return _productList;
            }
            set
            {
                _productList = value;
                // Raised only when the whole collection is replaced; adding and removing items is
                // announced by the ObservableCollection itself.
                base.RaisePropertyChanged("ProductList");
            }
        }
        #endregion

        #region Selected

        public ConfiguredProductViewModel Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                RaisePropertyChanged("Selected");
            }
        }

        #endregion

        #region SelectedCommand

        public ICommand SelectedCommand
        {
            get
            {
                if (selectedCommand == null)
                {
                    // Created on the first get and cached, so every binding that reads the
                    // property shares one command instance.
                    selectedCommand = new CommandBase((i) => SetSelected(i), null);
                }
                return selectedCommand;
            }
        }

        private void SetSelected(object element)
        {
            // The as-cast turns a null parameter, or one of any other type, into a null selection
            // instead of throwing.
            Selected = element as ConfiguredProductViewModel;
        }
        #endregion

        #region ConfiguredProductMouseDoubleClick

        private RelayCommand _configuredProductMouseDoubleClickCommand;
        public RelayCommand ConfiguredProductMouseDoubleClickCommand
        {
            get
            {
                // Built lazily on first access and reused afterwards, like the other commands
                // here.
                return _configuredProductMouseDoubleClickCommand ?? (_configuredProductMouseDoubleClickCommand = new RelayCommand(() => ConfiguredProductMouseDoubleClick()));
            }
        }

        private void ConfiguredProductMouseDoubleClick()
        {
            // Only categories 3 and 1 open a dialog; a product with any other category value does
            // nothing on double-click. Each branch creates the view before its view model, because
            // the view model takes the view as its window.
            if (selected.ProductCategoryId == 3)
            {
                NextGenProductParameterConfigurerationView nextGenProductParameterConfigurerationView = new NextGenProductParameterConfigurerationView();
                NextGenProductParameterConfigurerationViewModel nextGenProductParameterConfigurerationViewModel = new NextGenProductParameterConfigurerationViewModel(MainViewModel, nextGenProductParameterConfigurerationView, this);
                nextGenProductParameterConfigurerationView.DataContext = nextGenProductParameterConfigurerationViewModel;
                // Setting Owner before ShowDialog ties the dialog to the main window. ShowDialog
                // then blocks this handler until the dialog closes.
                nextGenProductParameterConfigurerationView.Owner = MainViewModel.Window;
                nextGenProductParameterConfigurerationView.ShowDialog();
            }
            else if (selected.ProductCategoryId == 1)
            {
                LegacyProductParameterView legacyProductParameterView = new LegacyProductParameterView();
                LegacyProductParameterViewModel legacyProductParameterViewModel = new LegacyProductParameterViewModel(MainViewModel, legacyProductParameterView, this);
                legacyProductParameterView.DataContext = legacyProductParameterViewModel;
                legacyProductParameterView.Owner = MainViewModel.Window;
                legacyProductParameterView.ShowDialog();
            }
        }

        #endregion

        #region Copy

        private RelayCommand _copyCommand;
        public RelayCommand CopyCommand
        {
            get
            {
                return _copyCommand ?? (_copyCommand = new RelayCommand(() => Copy()));
            }
        }

        /// <summary>
        /// Null until Copy first runs with a row selected; until then Paste adds nothing.
        /// </summary>
        ConfiguredProductViewModel copiedItem;
        /// <summary>
        /// Keeps Name, ProductId and ProductCategoryId, so a double-click on the pasted item opens
        /// the same dialog. With no row selected, the previous copy is kept.
        /// </summary>
        private void Copy()
        {
            if (selected != null)
                copiedItem = new ConfiguredProductViewModel() { Name = selected.Name, ProductId = selected.ProductId, ProductCategoryId = selected.ProductCategoryId };
        }


        #endregion

        #region PasteCommand

        private RelayCommand _pasteCommand;
        public RelayCommand PasteCommand
        {
            get
            {
                return _pasteCommand ?? (_pasteCommand = new RelayCommand(() => Paste()));
            }
        }

        private void Paste()
        {
            if (copiedItem != null)
            {
                // A fresh instance on every paste means two pastes of one copy give two
                // independent rows. Later changes to either row do not reach copiedItem.
                // IsSelected is not carried over, so a pasted row starts unselected.
                this.ProductList.Add(new ConfiguredProductViewModel() { Name = copiedItem.Name, ProductId = copiedItem.ProductId, ProductCategoryId = copiedItem.ProductCategoryId });
            }
        }

        #endregion

        internal void Remove(ConfiguredProductViewModel i)
        {
            // If the item is not in the list, the collection is left unchanged, but the
            // notification below is still raised.
            _productList.Remove(i);
            RaisePropertyChanged("ProductList");
        }


        #region IDropable Members

        Type IDropable.DataType
        {
            // Matches the type that ConfiguredProductViewModel reports as IDragable.DataType, so
            // rows of this list pair with this drop target.
            get { return typeof(ConfiguredProductViewModel); }
        }

        void IDropable.Drop(object data, int index)
        {
            
        }

        #endregion
    }

    /// <summary>
    /// Row item for the list. ProductId, ProductCategoryId and Name are plain auto-properties that
    /// raise no change notification, so only IsSelected announces its changes to bindings.
    /// </summary>
    [Serializable]
    public class ConfiguredProductViewModel : ViewModelBase, Honeywell.TalriVan.HP3000SmartClient.DragDropBehaviour.IDragable
    {
        #region ProductId

        public int ProductId
        {
            get;
            set;
        }
        #endregion

        #region ProductCategoryId

        public int ProductCategoryId
        {
            get;
            set;
        }
        #endregion

        #region Name

        public string Name
        {
            get;
            set;
        } 
        #endregion


        #region ProductSeries

        /// <summary>
        /// Gets or sets the IsSelected.
        /// </summary>
        /// <value>
        /// The IsSelected.
        /// </value>
        bool isSelected;
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
                // Raised on every set, including when the value does not change.
                RaisePropertyChanged("IsSelected");
            }
        }

        #endregion

        #region IDragable Members

        Type IDragable.DataType
        {
            get { return typeof(ConfiguredProductViewModel); }
        }

        void IDragable.Remove(object i)
        {
           

        }
        #endregion
    }
}
