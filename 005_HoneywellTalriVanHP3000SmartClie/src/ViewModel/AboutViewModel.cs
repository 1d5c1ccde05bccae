/*
 * Backs the About popup with the values it displays: the PC application version from app data, the
 * connected device's database and firmware versions from Application.Current.Properties, the
 * firmware versions held locally and on the server through DownloadManager, and the OEM device
 * name and logo. Every getter recomputes its value on each read. The only change notification this
 * class raises is for FirmwareVersion, and it raises it when the main view model reports that
 * IsDeviceConnected changed, because that getter reads the connection flag.
 */
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.DownloadCenter;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Media;
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class AboutViewModel : PopupWindowViewModelBase
    {
        private RelayCommand _okCommand;
        private string _deviceName;

        /// <summary>
        /// Both a missing "Version" entry and an empty one come back as an empty string, so the
        /// binding never receives null.
        /// </summary>
        public string PCVersion
        {
            get
            {
                string version = AppDataHelper.ReadAppData("Version");
                if (String.IsNullOrEmpty(version))
                    return string.Empty;
                else
                    return version;
            }
        }
        public string DeviceName{get{return AppConstants.CurrentOEMInfromation.DeviceName;}}
        public string DeviceVersionLable { get { return AppConstants.CurrentOEMInfromation.DeviceName + " " + LocalizationHelper.GetLocalizedString("S_Version"); } }

        public ImageSource OemLogoSource
        {
            get
            {
                return _mainViewModel.OemLogoSource;
            }
        }
        public string DBVersion
        {
            get
            {
                // Convert.ToString turns a missing property, which is null, into an empty string,
                // so one check covers both absent and blank values; either case shows the
                // localized "no device connected" text.
                string dbversion = Convert.ToString(Application.Current.Properties["DBVersion"]);
                if (String.IsNullOrEmpty(dbversion))
                {
                    return LocalizationHelper.GetLocalizedString("M_No_Device_Connected");
                }
                else
                    return Application.Current.Properties["DBVersion"].ToString();
            }
        }
        public string AvailableFirmwareVersion
        {
            get
            {
                // Queries the local store with the same id, 2001, that the server query below
                // uses, so the two labels describe the same item.
                return DownloadManager.GetLatestLocalVersion(2001);
            }
        }
        public string AvailableFirmwareVersionServer
        {
            get
            {
                // Connectivity is checked on every read before the server is queried. With no
                // connection, the unlocalized literal "No Internet" is shown in place of a
                // version.
                if(DownloadManager.CheckForInternetConnection())
                    return DownloadManager.GetLatestVersionNumber(2001);
                else
                {
                    return "No Internet";
                }
            }
        }
        public string DeviceAvailableVersionLable { get { return "Latest Version On PC"; } }
        public string DeviceAvailableVersionLableServer { get { return "Latest Version On Server"; } }
        public string FirmwareVersion
        {
            get
            {
                string firmwareVersion = Convert.ToString(Application.Current.Properties["FirmwareVersion"]);
                string firmwareDBVersion = string.Empty;
                // Shows the localized "no device connected" text when the main view model reports
                // no device or the firmware property is empty. Otherwise it joins the firmware and
                // the DBVersion getter with a dot, e.g. firmware "1.2" and database "5" give
                // "1.2.5".
                if (!_mainViewModel.IsDeviceConnected || String.IsNullOrEmpty(firmwareVersion))
                {
                    firmwareDBVersion = LocalizationHelper.GetLocalizedString("M_No_Device_Connected");
                }
                else
                    firmwareDBVersion = string.Format("{0}.{1}", Application.Current.Properties["FirmwareVersion"], DBVersion);
                return firmwareDBVersion;
            }
        }
        public RelayCommand OkCommand
        {
            get
            {
                // The command is built on first read and cached, so every binding shares one
                // instance that runs OK_Click.
                if (_okCommand == null)
                {
                    _okCommand = new RelayCommand(OK_Click);
                }
                return _okCommand;
            }
        }
        public AboutViewModel(MainViewModelBase mainViewModelbase,MetroWindow window):base(mainViewModelbase,window)
        {
            // The handler is attached to the main view model, which outlives this popup, until the
            // popup window closes.
            mainViewModelbase.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(mainViewModelbase_PropertyChanged);
            window.Closed += (sender, e) => mainViewModelbase.PropertyChanged -= mainViewModelbase_PropertyChanged;
        }

        /// <summary>
        /// Only IsDeviceConnected is forwarded, because FirmwareVersion is the one getter here that
        /// reads it; other main-view-model changes are ignored.
        /// </summary>
        private void mainViewModelbase_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsDeviceConnected")
            {
                RaisePropertyChanged("FirmwareVersion");
            }
        }
    }
}
