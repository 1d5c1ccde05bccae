/*
 * Holds home-screen commands plus two visibility flags for progress and image elements. Launching
 * the emulator refreshes parameters and writes a binary database file under the install path read
 * from app data. It then starts the emulator executable, passing that file's quoted path as its
 * argument. The update check queues InitiateSync on the dispatcher at ContextIdle priority instead
 * of running it inside the command handler, so the call returns at once. Each command is created
 * on first access and cached.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;


namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public partial class UserHomeViewModel : MainViewModelBase
    {
        #region Fields
        public string APP_DIRECTORY_NAME = AppConstants.UserFriendlyAppName;

        #region RelayCommands

        RelayCommand _checkUpdateCommand;
        RelayCommand _launchEmulatorCommand;
        RelayCommand _goToFirmWareFileTransfer;

        #endregion

        /// <summary>
        /// Both fields start at default(Visibility), which is Visible, until a setter changes them.
        /// </summary>
        System.Windows.Visibility _IsProgressVisible;
        System.Windows.Visibility _IsImageVisible;

        private Honeywell.TalriVan.HP3000SmartClient.USBCommunication.SyncManager _syncManager;
        #endregion

        #region RelayCommand Objects

        public RelayCommand GoToFirmWareFileTransferCommand
        {
            get
            {
                return _goToFirmWareFileTransfer ?? (_goToFirmWareFileTransfer = new RelayCommand(() => GoToFirmWareFile()));
            }
        }

        public RelayCommand LaunchEmulatorCommand
        {
            get
            {
                return _launchEmulatorCommand ?? (_launchEmulatorCommand =
                    new RelayCommand(() => On_LaunchEmulatorCommand()));
            }
        }

        public RelayCommand CheckUpdateCommand
        {
            get
            {
                // Passes the method group directly, so CheckForUpdate runs each time the command
                // executes.
                return _checkUpdateCommand ?? (_checkUpdateCommand = new RelayCommand(CheckForUpdate));
            }
        }
        #endregion
        public System.Windows.Visibility IsProgressVisible
        {
            get
            {
                return _IsProgressVisible;
            }
            set
            {
                // An unchanged value returns early, so no notification is raised for repeated
                // sets.
                if (_IsProgressVisible == value)
                {
                    return;
                }
                _IsProgressVisible = value;
                RaisePropertyChanged("IsProgressVisible");
            }
        }

        public System.Windows.Visibility IsImageVisible
        {
            get
            {
                return _IsImageVisible;
            }
            set
            {
                if (_IsImageVisible == value)
                {
                    return;
                }
                _IsImageVisible = value;
                RaisePropertyChanged("IsImageVisible");
            }
        }

        #region RelayCommand Actions
        public void On_LaunchEmulatorCommand()
        {
            // The refresh and database generation run synchronously and in order, and both finish
            // before the emulator process is started.
            IParameterService ps = new ParameterService();
            ps.RefreshOEMProductGroupParameters();
            string sPath = Utilities.AppDataHelper.ReadAppData("installPath");
            // Plain string concatenation. For an installPath of D:\Tool this gives
            // D:\Tool\CopyToSDcard\HP3000DB.dat, and an installPath ending in a backslash gives a
            // doubled separator.
            String filepath = sPath + "\\CopyToSDcard\\HP3000DB.dat";
            HP3000BinaryDatabaseV2 hp3000BD = new HP3000BinaryDatabaseV2();
            hp3000BD.GenerateBinaryDatabase(filepath, "3");
            Process proc = new Process();
            System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo();
            processInfo.WindowStyle = ProcessWindowStyle.Maximized;
            processInfo.FileName = sPath + "\\HP3000_win.exe";
            // The path is wrapped in quotes so that a path containing spaces reaches the emulator
            // as one argument.
            processInfo.Arguments = "\"" + filepath + "\"";
            proc.StartInfo = processInfo;
            // Start returns without waiting for the emulator. The Process object is not kept, so
            // nothing here tracks the emulator or its exit.
            proc.Start();
        }

        public void CheckForUpdate()
        {
            // CurrentDispatcher is the calling thread's dispatcher, so a command run on the UI
            // thread queues onto the UI thread. ContextIdle lets higher-priority work such as
            // input and rendering finish before InitiateSync runs.
            Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(InitiateSync), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
        }

        private void InitiateSync()
        {
            try
            {
            }
            catch (Exception)
            {
                // The exception object is discarded; the user sees only this fixed text.
                MessageBox.Show("DEVICE COMMUNICATION ERROR: Please contact technical support.");
            }
        }

        #endregion

        private void GoToLogFileTransfer()
        {
        }
    }
}
