using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using GalaSoft.MvvmLight;
using MahApps.Metro.Controls;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    /// <summary>
    /// State shared by the Smart Client's main view models: the window, the status lines, the
    /// device and update state. Values are kept by property name, so this type holds no field of
    /// a WPF type and can be created where WPF does not load.
    /// </summary>
    public class MainViewModelBase : ViewModelBase
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>
        {
            { "IsCheckDeviceUpdateTileEnabled", true },
            { "IsManualTransferTileEnabled", true }
        };

        public MetroWindow Window { get { return Get<MetroWindow>(); } set { Put(value); } }

        public IStatusBarNotificationService StatusBarNotificationService { get { return Get<IStatusBarNotificationService>(); } set { Put(value); } }

        public string FirstMessage { get { return Get<string>(); } set { Put(value); } }
        public string ThirdMessage { get { return Get<string>(); } set { Put(value); } }
        public string FourthMessage { get { return Get<string>(); } set { Put(value); } }

        public bool IsCheckUpdateEnabled { get { return Get<bool>(); } set { Put(value); } }
        public bool IsCheckDeviceUpdateTileEnabled { get { return Get<bool>(); } set { Put(value); } }
        public bool IsManualTransferTileEnabled { get { return Get<bool>(); } set { Put(value); } }
        public bool IsDeviceConnected { get { return Get<bool>(); } set { Put(value); } }
        public bool HasDeviceUpdateStarted { get { return Get<bool>(); } set { Put(value); } }
        public bool IsDataExchanging { get { return Get<bool>(); } set { Put(value); } }
        public bool IsDeviceRebooting { get { return Get<bool>(); } set { Put(value); } }
        public bool IsProgressVisible { get { return Get<bool>(); } set { Put(value); } }
        public bool ShallAskForUpdateOfDevice { get { return Get<bool>(); } set { Put(value); } }

        public string ProgressMessage { get { return Get<string>(); } set { Put(value); } }
        public string ProgressValue { get { return Get<string>(); } set { Put(value); } }
        public string FirmwareVersion { get { return Get<string>(); } set { Put(value); } }
        public string FirmwareUpdateStatus { get { return Get<string>(); } set { Put(value); } }
        public string DeviceName { get { return Get<string>(); } set { Put(value); } }
        public string DeviceUpdateVersionNumber { get { return Get<string>(); } set { Put(value); } }

        public Visibility DeviceUpdateNowButtonVisibility { get { return Get<Visibility>(); } set { Put(value); } }
        public Visibility DeviceCHeckUpdateButtonVisibility { get { return Get<Visibility>(); } set { Put(value); } }
        public Visibility DeviceUpdateButtonVisibility { get { return Get<Visibility>(); } set { Put(value); } }

        private T Get<T>([CallerMemberName] string name = null)
        {
            object value;
            return _values.TryGetValue(name, out value) ? (T)value : default(T);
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
