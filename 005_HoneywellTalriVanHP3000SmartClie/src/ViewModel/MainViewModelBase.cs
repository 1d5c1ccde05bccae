namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Media;
    using GalaSoft.MvvmLight;
    using Honeywell.TalriVan.HP3000SmartClient.Common;
    using Honeywell.TalriVan.HP3000SmartClient.Model;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
    using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
    using Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView;
    using MahApps.Metro.Controls;
    using QuickSetProSC.Resources;

    /// <summary>
    /// State shared by the main windows: the window, the status bar messages, the device and
    /// update flags, the progress, the user and the interface language.
    /// </summary>
    public class MainViewModelBase : ViewModelBase
    {
        /// <summary>
        /// The emulator started from the end-user window; it is stopped when that window closes.
        /// </summary>
        public Process _emulatorProcess;

        protected IEnumerable<QuickSetProSC.Resources.Language> _localizationLanguages = LanguageProvider.GetAllLaunages();
        protected QuickSetProSC.Resources.Language _selectedLanguage;

        private readonly IStatusBarNotificationService _statusBarNotificationService = new StatusBarNotificationService();
        private ImageSource _oemLogoSource;

        private string _firstMessage, _secondMessage, _thirdMessage, _fourthMessage;
        private bool _isCheckUpdateEnabled = true, _isDeviceConnected, _hasDeviceUpdateStarted, _isDataExchanging, _isDeviceRebooting;
        private bool _shallAskForUpdateOfDevice = true, _shallAskForUpdateOfSC = true;
        private bool _isCheckDeviceUpdateTileEnabled = true, _isManualTransferTileEnabled = true, _isProgressVisible;
        private string _progressMessage, _progressValue, _firmwareVersion, _firmwareUpdateStatus, _deviceName;
        private string _deviceUpdateVersionNumber, _smartClientUtilityUpdateVersion;
        private Visibility _pcAppUpdateNowButtonVisibility = Visibility.Collapsed, _pcAppCHeckUpdateButtonVisibility = Visibility.Visible;
        private Visibility _deviceUpdateNowButtonVisibility = Visibility.Collapsed, _deviceCHeckUpdateButtonVisibility = Visibility.Visible;
        private Visibility _deviceUpdateButtonVisibility = Visibility.Collapsed;

        public MainViewModelBase()
        {
            // A notification sets the status bar message at its location, 1 to 4 from the left.
            _statusBarNotificationService.NotificationReceived += _OnNotificationReceived;
        }

        public MetroWindow Window { get; set; }

        public IStatusBarNotificationService StatusBarNotificationService
        {
            get { return _statusBarNotificationService; }
        }

        /// <summary>
        /// The signed-in user that UserUtility.InitializeUser stores in the application properties;
        /// null until then.
        /// </summary>
        public User CurrentUser
        {
            get { return Application.Current.Properties["CurrentUser"] as User; }
        }

        public DatabaseCache DatabaseCache
        {
            get { return DatabaseCache.GetInstance(); }
        }

        /// <summary>
        /// The building at the root of the project editor tree; set by the admin shell.
        /// </summary>
        public BuildingViewModel BuildingViewModel { get; protected set; }

        public string AppName
        {
            get { return AppConstants.UserFriendlyAppName; }
        }

        public ImageSource OemLogoSource
        {
            get
            {
                return _oemLogoSource ?? (_oemLogoSource = (ImageSource)new ImageSourceConverter().ConvertFrom(
                    "pack://application:,,,/QuickSetProSC.Resources;component/" + AppConstants.CurrentOEMInfromation.LogoFileName));
            }
        }

        public IEnumerable<QuickSetProSC.Resources.Language> LocalizationLanguages
        {
            get { return _localizationLanguages; }
        }

        public QuickSetProSC.Resources.Language SelectedLanguage
        {
            get { return _selectedLanguage; }
        }

        public string SelectedLanguageLogo
        {
            get { return _selectedLanguage == null ? null : _selectedLanguage.LogoSource; }
        }

        #region Status bar

        public string FirstMessage { get { return _firstMessage; } set { Set(ref _firstMessage, value); } }
        public string SecondMessage { get { return _secondMessage; } set { Set(ref _secondMessage, value); } }
        public string ThirdMessage { get { return _thirdMessage; } set { Set(ref _thirdMessage, value); } }
        public string FourthMessage { get { return _fourthMessage; } set { Set(ref _fourthMessage, value); } }

        #endregion

        #region Device and update state

        public bool IsCheckUpdateEnabled { get { return _isCheckUpdateEnabled; } set { Set(ref _isCheckUpdateEnabled, value); } }
        public bool IsDeviceConnected { get { return _isDeviceConnected; } set { Set(ref _isDeviceConnected, value); } }
        public bool HasDeviceUpdateStarted { get { return _hasDeviceUpdateStarted; } set { Set(ref _hasDeviceUpdateStarted, value); } }
        public bool IsDataExchanging { get { return _isDataExchanging; } set { Set(ref _isDataExchanging, value); } }
        public bool IsDeviceRebooting { get { return _isDeviceRebooting; } set { Set(ref _isDeviceRebooting, value); } }
        public bool ShallAskForUpdateOfDevice { get { return _shallAskForUpdateOfDevice; } set { Set(ref _shallAskForUpdateOfDevice, value); } }
        public bool ShallAskForUpdateOfSC { get { return _shallAskForUpdateOfSC; } set { Set(ref _shallAskForUpdateOfSC, value); } }
        public bool IsCheckDeviceUpdateTileEnabled { get { return _isCheckDeviceUpdateTileEnabled; } set { Set(ref _isCheckDeviceUpdateTileEnabled, value); } }
        public bool IsManualTransferTileEnabled { get { return _isManualTransferTileEnabled; } set { Set(ref _isManualTransferTileEnabled, value); } }
        public bool IsProgressVisible { get { return _isProgressVisible; } set { Set(ref _isProgressVisible, value); } }

        public string ProgressMessage { get { return _progressMessage; } set { Set(ref _progressMessage, value); } }
        public string ProgressValue { get { return _progressValue; } set { Set(ref _progressValue, value); } }
        public string FirmwareVersion { get { return _firmwareVersion; } set { Set(ref _firmwareVersion, value); } }
        public string FirmwareUpdateStatus { get { return _firmwareUpdateStatus; } set { Set(ref _firmwareUpdateStatus, value); } }
        public string DeviceName { get { return _deviceName; } set { Set(ref _deviceName, value); } }
        public string DeviceUpdateVersionNumber { get { return _deviceUpdateVersionNumber; } set { Set(ref _deviceUpdateVersionNumber, value); } }
        public string SmartClientUtilityUpdateVersion { get { return _smartClientUtilityUpdateVersion; } set { Set(ref _smartClientUtilityUpdateVersion, value); } }

        public Visibility PCAppUpdateNowButtonVisibility { get { return _pcAppUpdateNowButtonVisibility; } set { Set(ref _pcAppUpdateNowButtonVisibility, value); } }
        public Visibility PCAppCHeckUpdateButtonVisibility { get { return _pcAppCHeckUpdateButtonVisibility; } set { Set(ref _pcAppCHeckUpdateButtonVisibility, value); } }
        public Visibility DeviceUpdateNowButtonVisibility { get { return _deviceUpdateNowButtonVisibility; } set { Set(ref _deviceUpdateNowButtonVisibility, value); } }
        public Visibility DeviceCHeckUpdateButtonVisibility { get { return _deviceCHeckUpdateButtonVisibility; } set { Set(ref _deviceCHeckUpdateButtonVisibility, value); } }
        public Visibility DeviceUpdateButtonVisibility { get { return _deviceUpdateButtonVisibility; } set { Set(ref _deviceUpdateButtonVisibility, value); } }

        #endregion

        /// <summary>
        /// Applies the selected language to the strings the code looks up (message boxes, status
        /// texts) and tells the view the language and its flag changed.
        /// </summary>
        protected void LanguageChanged()
        {
            if (_selectedLanguage != null)
            {
                Localization.Culture = CultureInfo.GetCultureInfo(_selectedLanguage.Locale);
            }
            RaisePropertyChanged("SelectedLanguage");
            RaisePropertyChanged("SelectedLanguageLogo");
        }

        private void _OnNotificationReceived(string message, int location, bool isProgressIndicatorNeeded)
        {
            switch (location)
            {
                case 1: FirstMessage = message; break;
                case 2: SecondMessage = message; break;
                case 3: ThirdMessage = message; break;
                case 4: FourthMessage = message; break;
            }
            if (isProgressIndicatorNeeded)
            {
                IsProgressVisible = true;
            }
        }
    }
}
