/*
 * View model for an error popup window, exposing an error message and description plus name,
 * email, contact number and extra-information fields for binding. The report command publishes a
 * fixed subject with the description through NetworkUtility.NotifyPublish and then closes the
 * window, while the cancel command only closes it. Both commands act on the window given to the
 * constructor, which is also handed to the base class.
 */
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using GalaSoft.MvvmLight;
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
  internal class ExceptionViewModel:PopupWindowViewModelBase
    {
        private string _errorMessgae;
        private string _errorDescription;
        private GalaSoft.MvvmLight.Command.RelayCommand _reportCommand;
        private GalaSoft.MvvmLight.Command.RelayCommand _cancelCommand;
        /// <summary>
        /// Assigned only in the constructor; both commands call Close on it, so it must not be
        /// null.
        /// </summary>
        protected MahApps.Metro.Controls.MetroWindow _window;
        private string _name;
        private string _email;
        private string _contactNumber;
        private string _additionalInformation;

        public GalaSoft.MvvmLight.Command.RelayCommand ReportCommand
        {
            // Created on first read and then reused, so every binding gets the same command
            // instance; CancelCommand does the same with an explicit null check.
            get { return _reportCommand ?? (_reportCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ReportIssue)); }
        }
        public GalaSoft.MvvmLight.Command.RelayCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new GalaSoft.MvvmLight.Command.RelayCommand(Cancel_Click);
                }
                return _cancelCommand;
            }
        }
        private void Cancel_Click()
        {
            _window.Close();
        }
        private void ReportIssue()
        {
            // The report text holds only the description; if ErrorDescription is null, the
            // concatenation gives just the prefix rather than throwing.
            NetworkUtility.NotifyPublish(-1, "Error occured in QuickSet Pro Smart Client", "Error Details:\n" + ErrorDescription, null);
            // Runs only after NotifyPublish returns, so if publishing throws, the window stays
            // open.
            _window.Close();
        }

        public string ErrorMessage
        {
            get { return _errorMessgae; }
            set
            {
                _errorMessgae = value;
                // The change notice is raised after the field is set, and it is raised even when
                // the value is unchanged.
                RaisePropertyChanged("ErrorMessage");
            }
        }

        public string Title
        {
            // No backing field and no change notice, so a binding shows whatever value is current
            // when it reads this.
            get { return AppConstants.CurrentOEMInfromation.PCUserFriendlyName; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                RaisePropertyChanged("Email");
            }
        }

        public string ContactNumber
        {
            get { return _contactNumber; }
            set
            {
                _contactNumber = value;
                RaisePropertyChanged("ContactNumber");
            }
        }

        public string AdditionalInformation
        {
            get { return _additionalInformation; }
            set
            {
                _additionalInformation = value;
                RaisePropertyChanged("AdditionalInformation");
            }
        }

        public string ErrorDescription
        {
            get { return _errorDescription; }
            set
            {
                _errorDescription = value;
                RaisePropertyChanged("ErrorDescription");
            }
        }

        public ExceptionViewModel(MahApps.Metro.Controls.MetroWindow window)
            : base(window)
        {
            _window = window;
        }
    }
}
