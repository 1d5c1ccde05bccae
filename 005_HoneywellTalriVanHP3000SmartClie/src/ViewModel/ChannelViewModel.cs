/*
 * Holds one channel's id, name, active flag and check state for binding. Only IsChecked raises
 * PropertyChanged, so bound views see its changes but not later changes to Id, Name or IsActive.
 */
using System.ComponentModel;


namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class ChannelViewModel : INotifyPropertyChanged
    {
        private bool _isChecked;
        /// <summary>
        /// Public fields can be written directly, bypassing the properties and any notification.
        /// </summary>
        public int _id;
        public string _name;
        public bool _isActive;

        public bool IsChecked
        {
            get 
            { 
                return _isChecked; 
            }
            set
            {
                // Notifies on every set, even when the value is unchanged.
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public int Id
        {
            get { return _id; }
            set
            {
                _id = value;
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion  
    }
}
