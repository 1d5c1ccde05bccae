using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using MahApps.Metro.Controls;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView;
using QuickSetProSC.Resources;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// State shared by the Smart Client's main view models: the window, the status lines, the
    /// device and update state, the progress, the user and the interface language. Values are
    /// kept by property name, so this type holds no field of a WPF type and can be created where
    /// WPF does not load.
    /// </summary>
    public class MainViewModelBase : ViewModelBase
    {
        /// <summary>
        /// The emulator started from the end-user window; it is stopped when that window closes.
        /// </summary>
        public Process _emulatorProcess;

        protected IEnumerable<QuickSetProSC.Resources.Language> _localizationLanguages = LanguageProvider.GetAllLaunages();
        protected QuickSetProSC.Resources.Language _selectedLanguage;

        private readonly Dictionary<string, object> _values = new Dictionary<string, object>
        {
            { "IsCheckUpdateEnabled", true },
            { "IsCheckDeviceUpdateTileEnabled", true },
            { "IsManualTransferTileEnabled", true },
            { "ShallAskForUpdateOfDevice", true },
            { "ShallAskForUpdateOfSC", true }
        };

        public MainViewModelBase()
        {
            // A notification sets the status line at its location, 1 to 4 from the left.
            StatusBarNotificationService = new StatusBarNotificationService();
            StatusBarNotificationService.NotificationReceived += _OnNotificationReceived;
        }

        public MetroWindow Window { get { return Get<MetroWindow>(); } set { Put(value); } }

        public IStatusBarNotificationService StatusBarNotificationService { get { return Get<IStatusBarNotificationService>(); } set { Put(value); } }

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
        public TreeViewItemViewModel BuildingViewModel { get { return Get<TreeViewItemViewModel>(); } protected set { Put(value); } }

        public string AppName
        {
            get { return AppConstants.UserFriendlyAppName; }
        }

        public ImageSource OemLogoSource
        {
            get
            {
                return (ImageSource)new ImageSourceConverter().ConvertFrom(
                    "pack://application:,,,/QuickSetProSC.Resources;component/" + AppConstants.CurrentOEMInfromation.LogoFileName);
            }
        }

        /// <summary>
        /// The languages the Languages menu offers.
        /// </summary>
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

        public string FirstMessage { get { return Get<string>(); } set { Put(value); } }
        public string SecondMessage { get { return Get<string>(); } set { Put(value); } }
        public string ThirdMessage { get { return Get<string>(); } set { Put(value); } }
        public string FourthMessage { get { return Get<string>(); } set { Put(value); } }

        public bool IsCheckUpdateEnabled { get { return Get<bool>(); } set { Put(value); } }
        public bool IsCheckDeviceUpdateTileEnabled { get { return Get<bool>(); } set { Put(value); } }
        public bool IsManualTransferTileEnabled { get { return Get<bool>(); } set { Put(value); } }
        public bool IsDeviceConnected { get { return Get<bool>(); } set { Put(value); } }
        public bool HasDeviceUpdateStarted { get { return Get<bool>(); } set { Put(value); } }
        // Exchanging data with the handheld shows the progress panel; the transfer hides it when it ends.
        public bool IsDataExchanging { get { return Get<bool>(); } set { Put(value); if (value) IsProgressVisible = true; } }
        public bool IsDeviceRebooting { get { return Get<bool>(); } set { Put(value); } }
        public bool IsProgressVisible { get { return Get<bool>(); } set { Put(value); } }
        public bool ShallAskForUpdateOfDevice { get { return Get<bool>(); } set { Put(value); } }
        public bool ShallAskForUpdateOfSC { get { return Get<bool>(); } set { Put(value); } }

        public string ProgressMessage { get { return Get<string>(); } set { Put(value); } }
        public string ProgressValue { get { return Get<string>(); } set { Put(value); } }
        public string FirmwareVersion { get { return Get<string>(); } set { Put(value); } }
        public string FirmwareUpdateStatus { get { return Get<string>(); } set { Put(value); } }
        public string DeviceName { get { return Get<string>(); } set { Put(value); } }
        public string DeviceUpdateVersionNumber { get { return Get<string>(); } set { Put(value); } }
        public string SmartClientUtilityUpdateVersion { get { return Get<string>(); } set { Put(value); } }

        // The "update now" buttons are hidden and the "check update" buttons shown until a check
        // finds an update.
        public Visibility PCAppUpdateNowButtonVisibility { get { return Get(Visibility.Collapsed); } set { Put(value); } }
        public Visibility PCAppCHeckUpdateButtonVisibility { get { return Get(Visibility.Visible); } set { Put(value); } }
        public Visibility DeviceUpdateNowButtonVisibility { get { return Get(Visibility.Collapsed); } set { Put(value); } }
        public Visibility DeviceCHeckUpdateButtonVisibility { get { return Get(Visibility.Visible); } set { Put(value); } }
        public Visibility DeviceUpdateButtonVisibility { get { return Get(Visibility.Collapsed); } set { Put(value); } }

        /// <summary>
        /// Applies the selected language to the strings the code looks up (message boxes, status
        /// texts, also on worker threads) and tells the view the language and its flag changed.
        /// </summary>
        protected void LanguageChanged()
        {
            if (_selectedLanguage != null)
                QuickSetProSC.Resources.Localization.Culture = CultureInfo.GetCultureInfo(_selectedLanguage.Locale);
            RaisePropertyChanged("SelectedLanguage");
            RaisePropertyChanged("SelectedLanguageLogo");
        }

        /// <summary>
        /// Closes the splash screen App() started, once a main window has loaded.
        /// </summary>
        public void CloseSplash()
        {
            try
            {
                // The splash process, if stored, gets WM_USER (0x0400) through its main window
                // handle. Any failure here is ignored so that the caller's initialisation still runs.
                Process _progress = Application.Current.Properties["Spalsher"] as Process;

                if (_progress != null)
                {
                    USBCommunication.Native.SendMessage(_progress.MainWindowHandle, 0x0400 /*WM_USER*/, System.IntPtr.Zero, System.IntPtr.Zero);
                }
            }
            catch (System.Exception)
            {
            }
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
                IsProgressVisible = true;
        }

        private T Get<T>(T defaultValue = default(T), [CallerMemberName] string name = null)
        {
            object value;
            return _values.TryGetValue(name, out value) ? (T)value : defaultValue;
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged for it, also when set from a worker thread.
        /// </summary>
        private void Put<T>(T value, [CallerMemberName] string name = null)
        {
            _values[name] = value;
            RaisePropertyChanged(name);
        }
    }
}
