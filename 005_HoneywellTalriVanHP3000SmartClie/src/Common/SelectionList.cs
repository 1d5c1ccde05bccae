/*
 * Wraps items so each carries its own IsSelected flag; the collection notifies on adds and
 * removes, each item on selection changes.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace Honeywell.TalriVan.HP3000SmartClient.Common
{
    /// <summary>
    /// A list of items that the view can select and unselect one by one.
    /// </summary>
    public class SelectionList<T> : ObservableCollection<SelectionItem<T>>
    {
        public void AddItem(T item)
        {
            Add(new SelectionItem<T>(item));
        }
    }

    public class SelectionItem<T> : ViewModelBase
    {
        private bool _isSelected;

        public SelectionItem(T item)
        {
            Item = item;
        }

        public T Item { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Skipping an unchanged value keeps bindings from getting a notification for a set
                // that changes nothing.
                if (_isSelected == value) return;
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}
