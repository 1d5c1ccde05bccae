namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /*### Imports Start     *************************/
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using MahApps.Metro.Controls;
    /*### Imports End *************************/

    /// <summary>
    /// Provides the base class for Popup window VM class.
    /// </summary>
    public class PopupWindowViewModelBase : ViewModelBase
    {
        #region Fields

        protected RelayCommand _okCommand;

        protected RelayCommand _cancelCommand;

        protected RelayCommand _saveCommand;

        protected MetroWindow _owner;

        // Other names under which subclasses reach the popup window; all hold _owner.
        protected MetroWindow _window, window, gl;

        protected MainViewModelBase _mainViewModel;

        protected RelayCommand _escapeCommand;

        /// <summary>
        /// Member variable for WindowTitle property    
        /// </summary>
        private string _windowTitle;

        #endregion Fields

        #region Commands

        /// <summary>
        /// Command raised when OK button is clicked
        /// </summary>
        public RelayCommand OkCommand
        {
            get
            {
                if (this._okCommand == null)
                {
                    this._okCommand = new RelayCommand(OK_Click);
                }
                return this._okCommand;
            }
        }

        /// <summary>
        /// Command raised when Cancel button is clicked
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                if (this._cancelCommand == null)
                {
                    this._cancelCommand = new RelayCommand(Cancel_Click);
                }
                return this._cancelCommand;
            }
        }

      

        /// <summary>
        /// Command raised when ESC key is pressed
        /// </summary>
        public RelayCommand EscapeCommand
        {
            get
            {
                if (this._escapeCommand == null)
                {
                    // Escape and Cancel run the same handler, so a subclass overriding
                    // Cancel_Click changes both.
                    this._escapeCommand = new RelayCommand(Cancel_Click);
                }
                return this._escapeCommand;
            }
        }

        /// <summary>
        /// Command raised when Save button is clicked
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                if (this._saveCommand == null)
                {
                    this._saveCommand = new RelayCommand(Save_Click);
                }
                return this._saveCommand;
            }
        }

        #endregion Commands

        #region Properties

        /// <summary>
        /// Gets the Main window Title
        /// </summary>
        public string WindowTitle
        {
            // Reads the main view model's app name, so reading this title on an instance built
            // with only a window throws.
            get { return this._mainViewModel.AppName; }
        }

        #endregion Properties

        #region  Constructors

        /// <summary>
        /// Leaves the main view model null; WindowTitle cannot be used on an instance built this
        /// way.
        /// </summary>
        public PopupWindowViewModelBase(MetroWindow window)
        {
            this._owner = window;
            this._window = this.window = this.gl = window;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupWindowViewModelBase"/> class.
        /// </summary>
        public PopupWindowViewModelBase(MainViewModelBase mainViewModelbase, MetroWindow window)
        {
            this._mainViewModel = mainViewModelbase;
            this._owner = window;
            this._window = this.window = this.gl = window;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Cancel button on click hadler
        /// </summary>
        public virtual void Cancel_Click()
        {
            this._owner.Close();
        }

        /// <summary>
        /// OK button on click hadler
        /// </summary>
        public virtual void OK_Click()
        {
            this._owner.Close();
        }

        /// <summary>
        /// Closes the popup window.
        /// </summary>
        public void Close()
        {
            this._owner.Close();
        }

        /// <summary>
        /// Save button on click hadler
        /// </summary>
        public virtual void Save_Click()
        {
        }

        #endregion
    }
}
