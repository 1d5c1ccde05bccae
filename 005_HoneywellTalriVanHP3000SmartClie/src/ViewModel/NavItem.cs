namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    #region using
    using System;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    #endregion
    /// <summary>
    /// Menu entry for navigation. Executing its command raises NavigateCommandFired with the
    /// command parameter; the item does no loading itself.
    /// </summary>
    public class NavItem : ViewModelBase
    {
        #region private variables for menu item
        private RelayCommand<object> _loadMenuCommand;
        private string _name;
        private Int32 _id;
        #endregion

        #region events
        public event Action<Object> NavigateCommandFired;
        #endregion

        #region Commands
        #region New File
        /// <summary>
        /// Load Menus based on Selection item - Command 
        /// </summary>
        public RelayCommand<Object> NavigateCommand
        {
            get
            {
                // Created once on first access, so every binding shares the same command instance.
                return _loadMenuCommand ?? (_loadMenuCommand = new RelayCommand<Object>(LoadMenus));
            }
        }

        /// <summary>
        /// Load Menus based on Selection item
        /// </summary>
        private void LoadMenus(object obj)
        {
            // Invoked without a null check, so at least one handler must be subscribed before the
            // command runs, or this throws NullReferenceException.
            NavigateCommandFired(obj);
        }
        #endregion
        #endregion

        #region Properties
        #region Name
        /// <summary>
        /// The <see cref="Name" /> property's name.
        /// </summary>
        public string Name
        {
            get { return _name; }

            set
            {
                // Assigning an equal value raises no change notification.
                if (_name == value)
                {
                    return;
                }

                _name = value;

                // Update bindings, no broadcast
                RaisePropertyChanged("Name");
            }
        }
        #endregion
        #region Id
        /// <summary>
        /// The <see cref="Id" /> property's name.
        /// </summary>
        public Int32 Id
        {
            get { return _id; }

            set
            {
                // Assigning an equal value raises no change notification.
                if (_id == value)
                {
                    return;
                }

                _id = value;

                // Update bindings, no broadcast
                RaisePropertyChanged("Id");
            }
        }
        #endregion
        #endregion
    }
}
