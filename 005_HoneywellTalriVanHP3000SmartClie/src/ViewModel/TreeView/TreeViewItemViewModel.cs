/*
 * Base view model for the tree node view models: it holds the parent link, the child collection
 * and the expanded, selected and edit-mode flags that a bound TreeView reads and writes. Changes
 * raise PropertyChanged through MvvmLight's ViewModelBase, and expanding a node walks up through
 * its parents. A shared dummy child, when present, marks children that are not loaded yet;
 * expanding removes it and calls LoadChildren.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView
{
    public class TreeViewItemViewModel : ViewModelBase
    {


        #region Public Members
        private bool _isExpanded;
        protected bool _isSelected;
        protected readonly TreeViewItemViewModel _parent;

        protected Guid _id;

        protected String _name;

        /// <summary>
        /// Returns an empty string and ignores writes here; the node classes override it to return
        /// _name.
        /// </summary>
        public virtual String Name
        {
            get { return String.Empty; }
            set { }
        }

        #endregion Public Members


        protected ObservableCollection<TreeViewItemViewModel> _children;

        /// <summary>
        /// Children is an ObservableCollection, so an added node shows up in a bound TreeView
        /// without any further notice.
        /// </summary>
        public void AddChild(TreeViewItemViewModel child)
        {
            this.Children.Add(child);
        }

        /// <summary>
        /// A single shared placeholder built with the private constructor, so its own Children is
        /// null.
        /// </summary>
        static readonly TreeViewItemViewModel DummyChild = new TreeViewItemViewModel();
        protected MainViewModelBase _mainViewModel;

        private Boolean _isInEditMode = false;

        /// <summary>
        /// Every node starts with an empty child collection; a null parent marks a top-level node.
        /// </summary>
        protected TreeViewItemViewModel(MainViewModelBase mainViewModel, TreeViewItemViewModel parent, bool lazyLoadChildren,Guid id)
        {
            this._mainViewModel = mainViewModel;
            this._parent = parent;
            this._id = id;
            this._children = new ObservableCollection<TreeViewItemViewModel>();
            
        }

        TreeViewItemViewModel()
        {
        }

        public bool HasDummyChild
        {
            get { return this.Children.Contains(DummyChild); }
        }

        public ObservableCollection<TreeViewItemViewModel> Children
        {
            get
            {
                return _children;
            }
        }

        #region Presentation Members

        #region IsExpanded

        /// <summary>
        /// Gets/sets whether the TreeViewItem 
        /// associated with this object is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            // Setting true on a deep node expands its parent, whose setter expands its own parent,
            // and so on up to the top. Setting false collapses only this node.
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    RaisePropertyChanged("IsExpanded");
                }

                // Expand all the way up to the root.
                if (_isExpanded && _parent != null)
                    _parent.IsExpanded = true;

                // Lazy load the child items, if necessary.
                if (this.HasDummyChild)
                {
                    // LoadChildren runs only while the placeholder is present, so children load at
                    // most once for each time the placeholder is added.
                    this.Children.Remove(DummyChild);
                    this.LoadChildren();
                }

                RaisePropertyChanged("IsExpanded");
            }
        }

        #endregion


        #region IsSelected

        /// <summary>
        /// Gets/sets whether the TreeViewItem 
        /// associated with this object is selected.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }
        }



        #endregion

        #region Parent

        public virtual TreeViewItemViewModel Parent
        {
            get { return _parent; }
        }
        #endregion // Parent       

        #endregion // Presentation Members

        #region Methods

        /// <summary>
        /// Empty here, so a node that holds the placeholder but does not override this method ends
        /// up with no children.
        /// </summary>
        protected virtual void LoadChildren()
        {
            
        }

        #endregion // Methods


        public Boolean IsInEditMode
        {

            get { return _isInEditMode; }
            // Raises IsInEditMode only when the value actually changes, as IsSelected does above.
            set
            {
                if (value != _isInEditMode)
                {
                    _isInEditMode = value;
                    RaisePropertyChanged("IsInEditMode");
                }


            }
        }

    }
}
