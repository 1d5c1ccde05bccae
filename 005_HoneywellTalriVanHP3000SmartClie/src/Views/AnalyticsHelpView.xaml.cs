/*
 * Help window that binds to itself. It shows the app name read through the given MainViewModelBase
 * and offers an escape command that closes the window.
 */
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using GalaSoft.MvvmLight.Command;
using MahApps.Metro.Controls;
namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for AnalyticsHelpView.xaml
    /// </summary>
    public partial class AnalyticsHelpView: MetroWindow
    {
        #region Private members
        private MainViewModelBase _mainViewModel;
        protected RelayCommand _escapeCommand;        
        #endregion
        #region Get/Set Properties

        /// <summary>
        /// Gets the EscapeCommand.
        /// </summary>
        public RelayCommand EscapeCommand
        {
            get
            {
                // The command is created on first read and reused, and it runs the virtual
                // Cancel_Click.
                return _escapeCommand
                    ?? (_escapeCommand = new RelayCommand(Cancel_Click));
            }
        }

        public string AppName
        {
            get
            {
                // Read through the view model on each get; a null view model passed to the
                // constructor makes this throw.
                return _mainViewModel.AppName;
            }
        }
        #endregion Get/Set

        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public AnalyticsHelpView(MainViewModelBase mainViewModel)
        {
            _mainViewModel = mainViewModel;
            // The window is its own DataContext, so XAML binds directly to AppName and
            // EscapeCommand.
            DataContext = this;
            this.InitializeComponent();
        }
        #endregion
        /// <summary>
        /// Method to handle Cancel button click
        /// </summary>
        public virtual void Cancel_Click()
        {
            // Closes only this window, which is all that both the escape command and the cancel
            // button do.
            Close();
        }
    }
}
