using GalaSoft.MvvmLight;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// One message of the status bar.
    /// </summary>
    public class StatusBarMessage : ViewModelBase
    {
        private string _message;

        public string Message
        {
            get { return _message; }
            set
            {
                if (_message == value) return;
                _message = value;
                RaisePropertyChanged("Message");
            }
        }
    }
}
