/*
 * Base for tab view models that supplies a header, an edit-mode flag, a bar of action items and
 * six lazily created commands. Each command wraps one of the virtual action methods, so a subclass
 * changes what a button does by overriding the method, not by replacing the command. The
 * constructor builds the add, edit and delete action items from their commands, which creates
 * those three commands at construction; the other three are created on first read. In the base
 * class, AddNew clears edit mode, ShowDetails sets it, and the other actions do nothing.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Controls;

// ReSharper disable CheckNamespace

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel

// ReSharper restore CheckNamespace
{
    public abstract class TabViewModelBase : ViewModelBase
    {
        private readonly MainViewModel _mainViewModel;

        private RelayCommand _showDetailsCommand;
        private RelayCommand _cancelCommand;
        private RelayCommand _addNewCommand;
        private RelayCommand _saveCommand;
        private RelayCommand _editSelectedCommand;
        private RelayCommand _deleteSelectedCommand;

        /// <summary>
        /// Each getter creates its command on first read and caches it, so every caller and binding
        /// gets the same instance.
        /// </summary>
        public RelayCommand AddNewCommand
        {
// ReSharper disable once UseNullCoalescingOperator
            get { return _addNewCommand ?? (_addNewCommand = new RelayCommand(AddNew)); }
        }

        public RelayCommand SaveCommand
        {
// ReSharper disable once UseNullCoalescingOperator
            get { return _saveCommand ?? (_saveCommand = new RelayCommand(Save)); }
        }

        public RelayCommand EditSelectedCommand
        {
            get
            {
                return _editSelectedCommand ?? (_editSelectedCommand = new RelayCommand(EditSelected));
            }
        }

        public RelayCommand DeleteSelectedCommand
        {
            get
            {
                return _deleteSelectedCommand ?? (_deleteSelectedCommand = new RelayCommand(DeleteSelected));
            }
        }

        public RelayCommand CancelCommand
        {
// ReSharper disable once UseNullCoalescingOperator
            get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(Cancel)); }
        }

        public RelayCommand ShowDetailsCommand
        {
// ReSharper disable once UseNullCoalescingOperator
            get { return _showDetailsCommand ?? (_showDetailsCommand = new RelayCommand(ShowDetails)); }
        }

        public MainViewModel MainViewModel
        {
            get { return _mainViewModel; }
        }

        private string _header;

        public string Header
        {
            get { return _header; }
            set
            {
                // The setters in this class return early on an unchanged value, so no redundant
                // notification is raised.
                if (_header == value)
                {
                    return;
                }

                _header = value;
                RaisePropertyChanged("Header");
            }
        }

        private bool _isInEditMode;

        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set
            {
                if (_isInEditMode == value)
                {
                    return;
                }

                _isInEditMode = value;
                RaisePropertyChanged("IsInEditMode");
            }
        }

        /// <summary>
        /// Items the view shows as buttons; each pairs display text and an image source string with
        /// the command it triggers.
        /// </summary>
        private ObservableCollection<ActionItem> _actionItems;

        public ObservableCollection<ActionItem> ActionItems
        {
            get { return _actionItems; }
            set
            {
                if (_actionItems == value)
                {
                    return;
                }

                _actionItems = value;
                RaisePropertyChanged("ActionItems");
            }
        }

        /// <summary>
        /// Reading AddNewCommand and the other two inside the initializer creates and caches those
        /// commands, so each action item and its command property share one instance.
        /// </summary>
        public TabViewModelBase(MainViewModel mainViewModel)
        {
            _mainViewModel = mainViewModel;
            _actionItems = new ObservableCollection<ActionItem>
                {
                    new ActionItem
                        {
                            Text = "add new",
                            ImageSource = "mybar_add",
                            ClickCommand = AddNewCommand
                        },
                    new ActionItem
                        {
                            Text = "edit selected",
                            ImageSource = "mybar_edit",
                            ClickCommand = EditSelectedCommand
                        },
                    new ActionItem
                        {
                            Text = "delete selected",
                            ImageSource = "mybar_delete",
                            ClickCommand = DeleteSelectedCommand
                        }
                };
            RaisePropertyChanged("ActionItems");
        }

        /// <summary>
        /// Leaves edit mode when a new item is started; an override that does not call the base
        /// skips this reset.
        /// </summary>
        public virtual void AddNew()
        {
            IsInEditMode = false;
        }
        /// <summary>
        /// Save, EditSelected, DeleteSelected and Cancel do nothing here; their commands have an
        /// effect only in a subclass that overrides them.
        /// </summary>
        public virtual void Save()
        {

        }

        public virtual void EditSelected()
        {

        }

        public virtual void DeleteSelected()
        {

        }

        public virtual void Cancel()
        {

        }

        /// <summary>
        /// Enters edit mode, the reverse of AddNew.
        /// </summary>
        public virtual void ShowDetails()
        {
            IsInEditMode = true;
        }
    }
}
