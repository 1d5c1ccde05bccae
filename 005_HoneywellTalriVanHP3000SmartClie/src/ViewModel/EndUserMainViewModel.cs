/*
 * Runs the end-user main window by exposing relay commands that the view binds to and starting a
 * startup sequence when the view has loaded. That sequence runs on a pool thread. It fills the
 * local download repository if needed, offers a PC application upgrade, starts the handheld update
 * check through the shared device sync manager, and after a one-minute wait starts the launcher if
 * it is not running. Status text goes through FirstMessage to FourthMessage. Paths that start
 * background work turn IsCheckUpdateEnabled off first, and completion handlers or UpdateNowPCApp
 * turn it back on. Other commands open modal dialogs owned by Window, copy a database file onto
 * the device disk stored under "HP3000Disk" in the application properties, or build and start a
 * local emulator from the latest downloaded handheld package.
 */
using System;
using System.IO;
using System.Windows;
using System.ComponentModel;
using System.Threading;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.SoftwareUpgrade;
using Honeywell.TalriVan.HP3000SmartClient.DownloadCenter;
using WPFLocalizeExtension.Engine;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Diagnostics;
using Ionic.Zip;
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
	/// <summary>
	/// Main view model for the end-user window; status messages, Window, CurrentUser and the device
	/// flags come from MainViewModelBase.
	/// </summary>
	public class EndUserMainViewModel : MainViewModelBase
	{
		#region VARIABLE DECLARATION

		/// <summary>
		/// Created on the first read of ManualFileTransferViewObject and then reused, so every
		/// firmware transfer dialog shows this same view instance.
		/// </summary>
		private ManualFileTransferView _manualFileTransferViewObject;

		/// <summary>
		/// Created in the constructor with this view model as owner; device connection checks and
		/// device updates all go through this one instance.
		/// </summary>
		private QSPDeviceSyncManager _qspDeviceSyncManager;
		/// <summary>
		/// Assigned only in InitiateCheckPcAppUpdate; UpdateNowPCApp calls into it, so it relies on
		/// the view-loaded sequence having run first.
		/// </summary>
		private PCAppUpgrader _pcAppUpgrader;
		/// <summary>
		/// Backs the emulator tile; the constructor sets it from the generic id and
		/// ToggleHiddenTilesCommand flips it.
		/// </summary>
		private Visibility _emulatorVisibility;
		private string _oemLogoSource;

		// Command declartions
		private RelayCommand _launchEmulatorCommand;
		private RelayCommand _frimwareTransferCommand;
		private RelayCommand _dbTransferCommand;
		private RelayCommand _aboutCommand;
		private RelayCommand _viewLoadedCommand;
		private RelayCommand _resetCommand;
		private RelayCommand _importCommand;
		private RelayCommand _lagecyImportCommand;
		private RelayCommand _toggleHiddenTilesCommand;
		private RelayCommand _checkUpdateCommand;
		private RelayCommand _checkHandheldUpdateCommand;
		private RelayCommand _browseConfigCommand;
		private RelayCommand<string> _changeLanguageCommand;
		private RelayCommand<CheckUpdateCommandParameters> _updateNowPCAppCommand;
		private RelayCommand _updateNowDeviceCommand;
		private RelayCommand _logViewerCommand;
		#endregion

		#region PROPERTIES
		public Visibility EmulatorVisibility
		{
			get
			{
				return _emulatorVisibility;
			}
			set
			{
				_emulatorVisibility = value;
				// Raised by hand so the bound tile reacts both to the constructor's choice and to
				// toggles.
				RaisePropertyChanged("EmulatorVisibility");
			}
		}
		public ManualFileTransferView ManualFileTransferViewObject
		{
			get
			{
				return _manualFileTransferViewObject ?? (_manualFileTransferViewObject = new ManualFileTransferView());
			}
			set
			{
				_manualFileTransferViewObject = value;
			}
		}

		#endregion

		#region CONSTRUCTOR
		private bool _isManualTransferTileEnabled = true;
		private bool _isCheckDeviceUpdateTileEnabled = true;

		/// <summary>
		/// Picks the default language, decides emulator tile visibility, creates the device sync
		/// manager and puts the ready text and client version on the status bar.
		/// </summary>
		public EndUserMainViewModel()
		{
			// Get the default language as per the configuration
			IEnumerable<QuickSetProSC.Resources.Language> languageInfo = _localizationLanguages.Where(l => l.Locale.Equals(AppConstants.CurrentOEMInfromation.DefaultLanguage, StringComparison.InvariantCultureIgnoreCase));
            // When the configured generic id is one of these listed values, the emulator tile
            // starts visible; any other id starts it collapsed.
            string[] genIds = { "flgk701x", "5bhr13gz", "ik5ze564", "ho90id0v", "q9vwi4e4", "pn6ecgsk" };
            if (genIds.Contains(AppConstants.CurrentOEMInfromation.GenericId))
			{
				EmulatorVisibility = Visibility.Visible;
			}
			else
			{
				EmulatorVisibility = Visibility.Collapsed;
			}
			// Set the default language
			if (languageInfo != null)
			{
				// FirstOrDefault yields null when no configured language has the default locale,
				// and LanguageChanged then runs with that null selection.
				_selectedLanguage = languageInfo.FirstOrDefault();
				LanguageChanged();
			}
			_qspDeviceSyncManager = new QSPDeviceSyncManager(this);
			string clientVersion = AppDataHelper.ReadAppData("Version");
			// S_Ready is a resource key; the second status slot shows the version read from app
			// data.
			FirstMessage = "S_Ready";
			SecondMessage = clientVersion;
			ThirdMessage = string.Empty;
			FourthMessage = string.Empty;

		}

		#endregion

		#region COMMANDS

		/// <summary>
		/// Each command here is built on first read and cached, so the view always binds to one
		/// instance per command.
		/// </summary>
		public RelayCommand DBTransferCommand
		{
			get
			{
				return
					_dbTransferCommand ??
					(_dbTransferCommand = new RelayCommand(On_DBTransferCommand));
			}
		}

		public RelayCommand LogViewerCommand
		{
			get
			{
				return
					_logViewerCommand ??
					(_logViewerCommand = new RelayCommand(On_LogViewerCommand));
			}
		}

		public RelayCommand<string> ChangeLanguageCommand
		{
			get
			{
				return _changeLanguageCommand ?? (_changeLanguageCommand = new RelayCommand<string>(s => On_ChangeLanguageCommand(s)));
			}
		}
		/// <summary>
		/// Sets the UI culture first, so a name that CultureInfo.GetCultureInfo cannot resolve
		/// throws before the selected language changes. It then matches the locale
		/// case-insensitively, reapplies the language, and raises SelectedLanguage and
		/// SelectedLanguageLogo so bound views refresh.
		/// </summary>
		private void On_ChangeLanguageCommand(string locale)
		{
			LocalizeDictionary.Instance.Culture = CultureInfo.GetCultureInfo(locale);
			IEnumerable<QuickSetProSC.Resources.Language> languageInfo = _localizationLanguages.Where(l => l.Locale.Equals(locale, StringComparison.InvariantCultureIgnoreCase));
			if (languageInfo != null)
			{
				_selectedLanguage = languageInfo.FirstOrDefault();
				LanguageChanged();
				RaisePropertyChanged("SelectedLanguage");
				RaisePropertyChanged("SelectedLanguageLogo");
			}
		}

		public RelayCommand CheckUpdateCommand
		{
			get
			{
				return
					_checkUpdateCommand ??
					(_checkUpdateCommand = new RelayCommand(CheckUpdateForPCApp));
			}
		}

		public RelayCommand CheckHandheldUpdateCommand
		{
			get
			{
				return
					_checkHandheldUpdateCommand ??
					(_checkHandheldUpdateCommand = new RelayCommand(CheckHandheldUpdate));
			}
		}

		public RelayCommand UpdateNowDeviceCommand
		{
			get
			{
				return
					_updateNowDeviceCommand ??
					(_updateNowDeviceCommand = new RelayCommand(UpdateNowDevice));
			}
		}

		/// <summary>
		/// The view may pass a null parameter; UpdateNowPCApp replaces it with defaults.
		/// </summary>
		public RelayCommand<CheckUpdateCommandParameters> UpdateNowPCAppCommand
		{
			get
			{
				return _updateNowPCAppCommand ??
						(_updateNowPCAppCommand = new RelayCommand<CheckUpdateCommandParameters>(s => UpdateNowPCApp(s)));
			}
		}

		public RelayCommand ToggleHiddenTilesCommand
		{
			get
			{
				return
					_toggleHiddenTilesCommand ??
					(_toggleHiddenTilesCommand = new RelayCommand(On_ToggleHiddenTilesCommand));
			}
		}



		public RelayCommand FrimwareTransferCommand
		{
			get
			{
				return
					_frimwareTransferCommand ??
					(_frimwareTransferCommand = new RelayCommand(On_FirmwareTransferCommand));
			}
		}

		public RelayCommand ImportCommand
		{
			get
			{
				return
					_importCommand ??
					(_importCommand = new RelayCommand(On_Import));
			}
		}



		public RelayCommand AboutCommand
		{
			get
			{
				return
					_aboutCommand ??
					(_aboutCommand = new RelayCommand(On_AboutCommand));
			}
		}

		public RelayCommand ViewLoadedCommand
		{
			get
			{
				return
					_viewLoadedCommand ??
					(_viewLoadedCommand = new RelayCommand(On_ViewLoadedCommand));
			}
		}

		public RelayCommand BrowseConfigCommand
		{
			get
			{
				return
					_browseConfigCommand ??
					(_browseConfigCommand = new RelayCommand(On_BrowseConfigCommand));
			}
		}

		public RelayCommand LaunchEmulatorCommand
		{
			get
			{
				return
					_launchEmulatorCommand ??
					(_launchEmulatorCommand = new RelayCommand(On_LaunchEmulatorCommand));
			}
		}

		private bool _isCalledFirstTime = true;
		#endregion

		#region Event Handler

		/// <summary>
		/// Closes the splash and moves the rest of startup to a pool thread, so the UI thread is
		/// not held by the server sync or the one-minute wait.
		/// </summary>
		private void On_ViewLoadedCommand()
		{
			CloseSplash();
			ThreadPool.QueueUserWorkItem(new WaitCallback(Initialize));
		}

		/// <summary>
		/// Order matters: the update check and device check start first, and the launcher is
		/// started only after the wait, 60000 ms, which is one minute.
		/// </summary>
		private void Initialize(object obj)
		{
			InitiateCheckPcAppUpdate();
			// To avoid the issue EndUser Launcer is waiting untill the End User Smart Client finished committing 
			// the update due to this it is causing the issue in scheduling and exactly at that coming machine 
			// finished the 25 % processing so considering as 25 % launch updater and kill the process
			Thread.Sleep(60000);
			_LaunchLauncherIfNotRunningAsync();
		}
		/// <summary>
		/// Builds the launcher process name from PCAppName, "Launcher" and BuildType. If no such
		/// process is running, it starts the executable from the install path. A missing file shows
		/// its own message; only an exception sets isLaunchError and shows the launch-failure
		/// message after the catch.
		/// </summary>
		private void _LaunchLauncherIfNotRunningAsync()
		{
			bool isLaunchError = false;
			try
			{
				string launcherWithoutExtension = AppConstants.CurrentOEMInfromation.PCAppName + "Launcher" + AppConstants.BuildType;
				Process[] LauncherProcesses = Process.GetProcessesByName(launcherWithoutExtension);

				// The body returns at once, so finding any process with the launcher name ends the
				// method without starting another.
				foreach (Process process in LauncherProcesses)
				{
					return;
				}

				string launcherWithExtension = AppConstants.InstallPath + @"\" + launcherWithoutExtension + ".exe";

				if (File.Exists(launcherWithExtension))
					Process.Start(launcherWithExtension);
				else
				{
					LogUtility.Logger.Log("Launcher file is not found at location: " + launcherWithExtension);
					MessageBoxHelper.ShowLocalizedMessageAsync(Window, "H_Error", "M_Launcher_Missing");
				}
			}
			catch (Exception ex)
			{
				isLaunchError = true;
				LogUtility.Logger.Log("Unable to launch the Launcher program. Additional Information");
				LogUtility.Logger.LogException(ex);
			}

			if (isLaunchError)
			{
				MessageBoxHelper.ShowLocalizedMessageAsync(Window, "H_Error", "M_Unable_To_Launch_Launcher");
			}
		}

		/// <summary>
		/// The setting is in minutes; for example, 5 gives 1000 * 60 * 5 = 300000 ms between
		/// Elapsed events.
		/// </summary>
		private void _SetUpdateTimer()
		{
			int checkUpdateTimerInterval = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["CheckUpdateTimerInterval"]);
			_checkLocalUpdateTimer = new System.Timers.Timer(1000 * 60 * (checkUpdateTimerInterval));
			_checkLocalUpdateTimer.Elapsed += _checkLocalUpdateTimer_Elapsed;
			_checkLocalUpdateTimer.Start();
		}
		System.Timers.Timer _checkLocalUpdateTimer = null;
		private void _checkLocalUpdateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
		}

		/// <summary>
		/// If the local repository has never been filled, the sync runs on a background worker and
		/// SynchronizeWithServer_ForPCApp_RunWorkerCompleted continues the flow. Otherwise the
		/// upgrade is offered at once and the device check starts with no connection message yet
		/// shown. Exceptions raised directly in this method re-enable the check-update button and
		/// show a retrieval error.
		/// </summary>
		private void InitiateCheckPcAppUpdate()
		{
			bool hasErrorOccured = false;
			LogUtility.Logger.LogHeader("Check update initiated");
			try
			{
				_pcAppUpgrader = new PCAppUpgrader(this);
				if (!DownloadManager.HasLocalRepositoryInitialized())
				{
					IsCheckUpdateEnabled = false;
					// Perform background operation
					AbortableBackgroundWorker worker = new AbortableBackgroundWorker();
					worker.DoWork += new DoWorkEventHandler(SynchronizeWithServer_DoWork);
					worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SynchronizeWithServer_ForPCApp_RunWorkerCompleted);
					worker.RunWorkerAsync(true);

				}
				else
				{
					this.UpdateNowPCApp(new CheckUpdateCommandParameters() { ShouldAskForUpdate = true, ShouldShowUpToDateMessage = false });
					bool hasNoConnectionErrorMessageShown = false;
					_InializeDevice(hasNoConnectionErrorMessageShown);
				}
			}
			catch (Exception ex)
			{
				hasErrorOccured = true;
				LogUtility.Logger.LogException(ex);
			}

			if (hasErrorOccured)
			{
				IsCheckUpdateEnabled = true;
				MessageBoxHelper.ShowLocalizedMessageAsync(Window, "H_Error", "M_Unable_To_Retrive");
			}
		}

		/// <summary>
		/// e.Result is the bool set by SynchronizeWithServer_DoWork. It is true after a sync, or
		/// when offline but a repository already exists, and only then is the PC upgrade offered
		/// before the device check.
		/// </summary>
		private void SynchronizeWithServer_ForPCApp_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			FirstMessage = "S_Ready";
			// A sync that threw is logged and taken as false, as when the server was not reached.
			if (e.Error != null)
				LogUtility.Logger.LogException(e.Error);
			object data = e.Error == null ? e.Result : false;
			if ((bool)data)
			{
				this.UpdateNowPCApp(new CheckUpdateCommandParameters() { ShouldAskForUpdate = true, ShouldShowUpToDateMessage = false });

				bool hasNoConnectionErrorMessageShown = false;
				_InializeDevice(hasNoConnectionErrorMessageShown);
			}
			else
			{
				IsCheckUpdateEnabled = true;
				// Passing true suppresses a second "unable to connect to update server" message,
				// because DoWork has already shown a message when it found no connection.
				bool hasNoConnectionErrorMessageShown = true;
				_InializeDevice(hasNoConnectionErrorMessageShown);//hasNoConnectionErrorMessageShown = true to supress this message - M_Unable_to_connect_to_update_server
			}
		}
		/// <summary>
		/// Sets the status text and hands over to the sync manager; the flag tells it whether a
		/// connection message was already shown to the user.
		/// </summary>
		private void _InializeDevice(bool hasNoConnectionErrorMessageShown)
		{
			LogUtility.Logger.LogHeader("Initiating Firmware check for udpate");
			FirstMessage = "S_Checking_For_update";
			_qspDeviceSyncManager.InitializeConnectedDevice(hasNoConnectionErrorMessageShown);
		}

		/// <summary>
		/// Compares the client version with the local repository through the upgrader and then sets
		/// the update buttons. With ShouldAskForUpdate true, a found version 2.1 and the user
		/// answering No, ShallAskForUpdateOfSC becomes false, SmartClientUtilityUpdateVersion
		/// becomes "2.1" and the Update Now button shows. With no update found, the Check Update
		/// button shows and the up-to-date box appears only if ShouldShowUpToDateMessage is set.
		/// </summary>
		private void UpdateNowPCApp(CheckUpdateCommandParameters parameters)
		{
			//On start, we are calling the udpate parameter as null. so gvie the initial value
			if (parameters == null)
			{
				parameters = new CheckUpdateCommandParameters { ShouldAskForUpdate = false, ShouldShowUpToDateMessage = true };
			}
			string clientVersion = AppDataHelper.ReadAppData("Version");
			// A non-null result means the local repository holds a version different from the
			// running client.
			LocalUpdate localUpdate = _pcAppUpgrader.GetLocalUpdate(clientVersion, false);
			if (localUpdate != null)
			{
				LogUtility.Logger.Log("Found the different version of QSP smart client", LogFile.LogLevel.INFO);
                // New Scheme of updation: If bypassing an update is allowed, bypass an update
                // and ask the smart client to update the next time, else perform the update.
                bool doUpdate = true;
                if (parameters.ShouldAskForUpdate)
				{
					string captionPC = LocalizationHelper.GetLocalizedString("S_Question");
                    string messagePC = LocalizationHelper.GetLocalizedString("M_LaterVersion");                    
                    string messageStringPC = string.Format(messagePC, "(" + localUpdate.VersionNumber + ")", AppConstants.UserFriendlyAppName);

                    // The version is put in brackets as the first format argument and the app name
                    // as the second, to fill M_LaterVersion.
                    doUpdate = MessageBoxHelper.ShowYesNoMessageVAsync(Window, captionPC, messageStringPC);
				}

                // Decision to update.
                if (doUpdate)
                {
                    _pcAppUpgrader.Update();
                }
                else
                {
                    // A declined update is remembered by version, so the button can still apply it
                    // later without another prompt.
                    this.ShallAskForUpdateOfSC = false;
                    this.SmartClientUtilityUpdateVersion = localUpdate.VersionNumber;
                }
                // The Update Now button shows whether or not the update ran, as long as a
                // different version exists.
                this.PCAppUpdateNowButtonVisibility = Visibility.Visible;
				this.PCAppCHeckUpdateButtonVisibility = Visibility.Collapsed;
            }
			else
			{
				this.ShallAskForUpdateOfSC = true;
				this.SmartClientUtilityUpdateVersion = string.Empty;
				this.PCAppUpdateNowButtonVisibility = Visibility.Collapsed;
				this.PCAppCHeckUpdateButtonVisibility = Visibility.Visible;

				if (parameters.ShouldShowUpToDateMessage)
				{
					string messageString = AppConstants.CurrentOEMInfromation.PCUserFriendlyName + " " + LocalizationHelper.GetLocalizedString("M_PC_APP_Up_to_Date");
					string caption = LocalizationHelper.GetLocalizedString("S_Info");
					MessageBoxHelper.ShowMessageAsync(Window, caption, messageString);
				}
			}
			// Every path through this method turns the check-update button back on, including the
			// startup path.
			IsCheckUpdateEnabled = true;
		}

		/// <summary>
		/// Checks the connection on the UI thread before starting the worker, so an offline click
		/// shows M_No_Internet at once and leaves the button enabled.
		/// </summary>
		public void CheckUpdateForPCApp()
		{
			if (DownloadManager.CheckForInternetConnection())
			{
				IsCheckUpdateEnabled = false;
				// Perform background operation
				AbortableBackgroundWorker worker = new AbortableBackgroundWorker();
				worker.DoWork += new DoWorkEventHandler(SynchronizeWithServer_CheckUpdateForPCAPP_DoWork);
				worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SynchronizeWithServer_CheckUpdateForPCAPP_RunWorkerCompleted);
				worker.RunWorkerAsync(true);
			}
			else
			{
				MessageBoxHelper.ShowLocalizedMessageAsync(Window, "H_Error", "M_No_Internet");
			}
		}

		/// <summary>
		/// The result stays false unless SynchronizeWithServer returns; if the sync throws, the
		/// exception leaves DoWork with the result still false.
		/// </summary>
		private void SynchronizeWithServer_CheckUpdateForPCAPP_DoWork(object sender, DoWorkEventArgs e)
		{
			FirstMessage = "S_Checking_For_update";
			e.Result = false;
			if (DownloadManager.CheckForInternetConnection())
			{
				DownloadManager.SynchronizeWithServer();
				e.Result = true;
			}
		}

		/// <summary>
		/// The result is not read; the decision rests on the repository state, so a repository
		/// filled earlier still gets its update offered after a failed sync.
		/// </summary>
		private void SynchronizeWithServer_CheckUpdateForPCAPP_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			FirstMessage = "S_Ready";
			if (DownloadManager.HasLocalRepositoryInitialized())
			{
				this.UpdateNowPCApp(new CheckUpdateCommandParameters { ShouldAskForUpdate = true, ShouldShowUpToDateMessage = true });
			}
			else
			{
				MessageBoxHelper.ShowLocalizedMessageAsync(Window, "S_Info", "M_No_Repository_No_Internet");
			}
			IsCheckUpdateEnabled = true;
		}

		/// <summary>
		/// Shared by the startup path and the handheld check. The result is true after a sync, or
		/// when offline with an existing repository after telling the user the server was
		/// unreachable. It stays false only when offline with no repository, after
		/// M_No_Repository_No_Internet.
		/// </summary>
		private void SynchronizeWithServer_DoWork(object sender, DoWorkEventArgs e)
		{
			FirstMessage = "S_Looking_For_Device";
			e.Result = false;
			if (DownloadManager.CheckForInternetConnection())
			{
				DownloadManager.SynchronizeWithServer();
				e.Result = true;
			}
			else
			{
				if (DownloadManager.HasLocalRepositoryInitialized())
				{
					MessageBoxHelper.ShowLocalizedMessageAsync(Window, "S_Info", "M_Unable_to_connect_to_update_server");
					e.Result = true;
				}
				else
					MessageBoxHelper.ShowLocalizedMessageAsync(Window, "S_Info", "M_No_Repository_No_Internet");
			}
		}

		/// <summary>
		/// Passes false for both flags, while the handheld check passes true for both after a
		/// successful sync.
		/// </summary>
		private void UpdateNowDevice()
		{
			_qspDeviceSyncManager.InitiateDeviceUpdate(false, false);
		}

		/// <summary>
		/// Checks in order: internet, then no device update already running, then a connected
		/// device. When no device is connected, nothing happens and no message is shown. The tile
		/// stays disabled until SynchronizeWithServerForDevice_RunWorkerCompleted re-enables it.
		/// </summary>
		private void CheckHandheldUpdate()
		{
			if (DownloadManager.CheckForInternetConnection())
			{
				if (!HasDeviceUpdateStarted)
				{
					if (IsDeviceConnected)
					{
						IsCheckDeviceUpdateTileEnabled = false;
						// Perform background operation
						AbortableBackgroundWorker worker = new AbortableBackgroundWorker();
						worker.DoWork += new DoWorkEventHandler(SynchronizeWithServer_DoWork);
						worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SynchronizeWithServerForDevice_RunWorkerCompleted);
						worker.RunWorkerAsync(false);
					}
				}
				else
				{
					MessageBoxHelper.ShowLocalizedMessageAsync(Window, "S_Info", "M_Update_Already_InProgress");
				}
			}
			else
			{
				MessageBoxHelper.ShowLocalizedMessageAsync(Window, "H_Error", "M_No_Internet");
			}
		}

		/// <summary>
		/// The device update starts only when the sync or the offline repository check reported
		/// true; the tile is re-enabled in either case.
		/// </summary>
		private void SynchronizeWithServerForDevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			FirstMessage = "S_Ready";
			// A sync that threw starts no device update.
			if (e.Error != null)
				LogUtility.Logger.LogException(e.Error);
			object data = e.Error == null ? e.Result : false;
			if ((bool)data)
			{
				_qspDeviceSyncManager.InitiateDeviceUpdate(true, true);
			}
			IsCheckDeviceUpdateTileEnabled = true;
		}

		/// <summary>
		/// Opens the device's config folder through the shell; nothing happens when no device disk
		/// is registered in the application properties.
		/// </summary>
		public void On_BrowseConfigCommand()
		{
			UsbDisk hp3000Disk = Application.Current.Properties["HP3000Disk"] as UsbDisk;
			if (hp3000Disk != null)
			{
				Process.Start(hp3000Disk.Name + "\\\\Data\\\\Config");
			}
		}

		/// <summary>
		/// Matches by substring over all running processes, so any process whose name contains the
		/// given text counts as open.
		/// </summary>
		public bool IsEmulatorOpen(string name)
		{
			foreach (Process clsProcess in Process.GetProcesses())
			{
				if (clsProcess.ProcessName.Contains(name))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Loads the user on first use; only users in the Developer role get the import dialog, and
		/// for everyone else the command does nothing.
		/// </summary>
		private void On_Import()
		{
			if (CurrentUser == null)
				UserUtility.InitializeUser();
			if (CurrentUser.IsUserInRole(UserRoles.Developer))
			{
				NGProductImportView importView = new NGProductImportView();
				NGProductImportViewModel importViewModel = new NGProductImportViewModel(this, importView);
				importView.DataContext = importViewModel;
				importView.Owner = Window;
				importView.ShowDialog();
			}
		}

		private void On_ToggleHiddenTilesCommand()
		{
			if (EmulatorVisibility == Visibility.Collapsed)
				EmulatorVisibility = Visibility.Visible;
			else
				EmulatorVisibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Refuses a second launch while the process started by _LaunchEmulator still reports
		/// running. Otherwise it rebuilds the emulator folder, refreshes the .dat files from the
		/// latest handheld package, and starts the emulator only when HP3000DB.dat is present in
		/// CopyToSDCard.
		/// </summary>
		public void On_LaunchEmulatorCommand()
		{
			if (_emulatorProcess != null && _emulatorProcess.IsRunning())
			{
				MessageBoxHelper.ShowLocalizedMessageAsync(Window, "S_Info", "M_Emulator_Already_Running");
			}
			else
			{
				string emulatorLocation = AppConstants.AppDataLocation + "\\Emulator";
				string dbFileLocation = emulatorLocation + "\\CopyToSDCard";
				string emulatorPath = emulatorLocation + "\\HP3000_Win.exe";
				string installedEmulatorLocation = AppConstants.InstallPath + "\\HP3000_Win.exe";

				// The three branches rebuild the emulator folder in stages. A missing root creates
				// both folders and copies the installed executable; a missing CopyToSDCard folder
				// recreates it and copies again over any executable left there; only the last
				// branch checks that the installed executable exists first.
				if (!Directory.Exists(emulatorLocation))
				{
					Directory.CreateDirectory(emulatorLocation);
					Directory.CreateDirectory(dbFileLocation);
					File.Copy(installedEmulatorLocation, emulatorPath);
				}
				else if (!Directory.Exists(dbFileLocation))
				{
					Directory.CreateDirectory(dbFileLocation);
					File.Copy(installedEmulatorLocation, emulatorPath, true);
				}
				else if (!File.Exists(emulatorPath))
				{
					if (File.Exists(installedEmulatorLocation))
					{
						File.Copy(installedEmulatorLocation, emulatorPath);
					}
				}
				// When no handheld package has been downloaded, extraction is skipped and the
				// emulator uses whatever database CopyToSDCard already holds.
				LocalUpdate localUpdate = DownloadManager.GetLatestUpdate((int)Handhelds.Handheld);
				if (localUpdate != null)
				{
					string handheldZipPath = AppConstants.AppDataDownloadCenterLocation + "\\Handheld\\" + localUpdate.FilePath;
					using (ZipFile zip = ZipFile.Read(handheldZipPath))
					{
						// The temp folder is named after the package file without its last
						// extension; for example, pkg_1.2.zip unpacks under a folder named
						// pkg_1.2.
						string unzipLocation = Path.GetTempPath() + "\\" + localUpdate.FilePath.Substring(0, localUpdate.FilePath.LastIndexOf("."));
						Directory.CreateDirectory(unzipLocation);
						foreach (ZipEntry entry in zip)
						{
							// Each entry name is later joined to both the unzip folder and
							// CopyToSDCard, so it must resolve inside both; a name such as
							// ..\x.dat is skipped.
							if (!_IsPathInside(unzipLocation, entry.FileName) || !_IsPathInside(dbFileLocation, entry.FileName))
							{
								LogUtility.Logger.Log("Skipping archive entry outside the extraction folder: " + entry.FileName);
								continue;
							}
							// Entries already unpacked by an earlier launch are not extracted
							// again, but in both branches their .dat files are still copied over
							// CopyToSDCard.
							if (!File.Exists(unzipLocation + "\\" + entry.FileName))
							{
								entry.Extract(unzipLocation, ExtractExistingFileAction.OverwriteSilently);
								FileInfo fileInfo = new FileInfo(unzipLocation + "\\" + entry.FileName);
								if (fileInfo.Extension.Equals(".dat", StringComparison.CurrentCultureIgnoreCase))
								{
									File.Copy(unzipLocation + "\\" + entry.FileName, dbFileLocation + "\\" + entry.FileName, true);
								}
							}
							else
							{
								FileInfo fileInfo = new FileInfo(unzipLocation + "\\" + entry.FileName);
								if (fileInfo.Extension.Equals(".dat", StringComparison.CurrentCultureIgnoreCase))
								{
									File.Copy(unzipLocation + "\\" + entry.FileName, dbFileLocation + "\\" + entry.FileName, true);
								}
							}
						}
					}

				}

				if (File.Exists(dbFileLocation + "\\HP3000DB.dat"))
					_LaunchEmulator(emulatorPath, dbFileLocation + "\\HP3000DB.dat");
				else
				{
					MessageBoxHelper.ShowLocalizedMessageAsync(Window, "H_Error", "M_DB_File_Missing");
				}
			}
		}

		/// <summary>
		/// Adds one trailing separator to the base before the prefix test, so a sibling that shares
		/// the prefix is rejected. For example, with base C:\t\pkg and the name ..\pkg2\a, the full
		/// path is C:\t\pkg2\a, which does not start with C:\t\pkg\, so the result is false. The
		/// comparison ignores case, as Windows paths do.
		/// </summary>
		private static bool _IsPathInside(string baseFolder, string relativePath)
		{
			string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(Path.Combine(basePath, relativePath));
			return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Opens the About box as a modal dialog owned by the main window.
		/// </summary>
		private void On_AboutCommand()
		{
			AboutView about = new AboutView();
			AboutViewModel newViewModel = new AboutViewModel(this, about);
			about.DataContext = newViewModel;
			about.Owner = Window;
			about.ShowDialog();
		}

		/// <summary>
		/// Checks for the database file again and keeps the started Process in _emulatorProcess,
		/// which On_LaunchEmulatorCommand uses to spot an emulator that is still running.
		/// </summary>
		private void _LaunchEmulator(string emulatorPath, string dbFilePath)
		{
			bool doesFileExist = File.Exists(dbFilePath);
			if (doesFileExist)
			{
				_emulatorProcess = new Process();
				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.WindowStyle = ProcessWindowStyle.Normal;
				startInfo.FileName = emulatorPath;
				startInfo.Arguments = dbFilePath;
				_emulatorProcess.StartInfo = startInfo;
				_emulatorProcess.Start();
			}
			else
			{
				MessageBoxHelper.ShowLocalizedMessageAsync(Window, "H_Error", "M_DB_File_Missing");
			}
		}

		/// <summary>
		/// After the user picks a .dat file, and only when a device disk is registered and the user
		/// is a Developer, it copies the file to the device's Firmware folder. It then writes the
		/// property header marking a new database and ejects the volume. If the copy throws, the
		/// header is not written.
		/// </summary>
		private void On_DBTransferCommand()
		{
			Microsoft.Win32.OpenFileDialog browseFileDialogBox = new Microsoft.Win32.OpenFileDialog();
			// Set filter for file extension and default file extension 
			browseFileDialogBox.DefaultExt = ".dat";
			browseFileDialogBox.Filter = "QuiskSet Pro Database Fle(*.dat)|*.dat";

			// Display OpenFileDialog by calling ShowDialog method 
			bool? result = browseFileDialogBox.ShowDialog();

			if (result == true)
			{
				FileInfo browsedfile = new FileInfo(browseFileDialogBox.FileName);
				if (browsedfile.Exists)
				{
					List<KeyValuePair<string, string>> updateFiles = new List<KeyValuePair<string, string>>();
					UsbDisk hp3000Disk = Application.Current.Properties["HP3000Disk"] as UsbDisk;
					if (hp3000Disk != null)
					{
						if (CurrentUser == null)
							UserUtility.InitializeUser();
						if (CurrentUser.IsUserInRole(UserRoles.Developer))
						{
							BPropertiesFileHeader fileProperty = PropertyFileHelper.ReadPropertyFileHeader(hp3000Disk.Name);
							// Clearing UpdateType before the OR leaves only the NewDatabase bits
							// set, dropping any update type left from an earlier transfer.
							fileProperty.UpdateType = 0;
							fileProperty.UpdateType |= Convert.ToByte(DeviceUpdateTypes.NewDatabase);

							string deviceDestinationPath = hp3000Disk.Name + @"\\Data\Firmware\" + browsedfile.Name;
							updateFiles.Add(new KeyValuePair<string, string>(browseFileDialogBox.FileName, deviceDestinationPath));
							_CopyUsingStream(updateFiles);
							PropertyFileHelper.WritePropertyFileHeader(hp3000Disk.Name, fileProperty);

							try
							{
								// The drive letter is the first character of the disk name; for
								// example, E:\ gives 'E'. A failed eject is only logged, because
								// the file and header are already written.
								USBCommunication.Native.EjectVolume(Convert.ToChar(hp3000Disk.Name.Substring(0, 1)));
							}
							catch (Exception ex)
							{
								LogUtility.Logger.Log("Auto eject of device failed in Manual Transfer [Firmware]", LogFile.LogLevel.SEVERE);
								LogUtility.Logger.LogException(ex);
							}
						}
					}
				}

			}

		}

		/// <summary>
		/// Each pair's Key is the source and its Value the destination. File.Create replaces any
		/// file already at the destination, and data moves in 65536-byte blocks.
		/// </summary>
		private void _CopyUsingStream(List<KeyValuePair<string, string>> updateFiles)
		{
			double totalLength = 0;

			for (int i = 0; i < updateFiles.Count; i++)
			{
				totalLength += new FileInfo(updateFiles[i].Key).Length;
			}
			int bytesRead;
			byte[] buffer = new byte[65536];
			double totalRead = 0;
			for (int j = 0; j < updateFiles.Count; j++)
			{
				using (var output = File.Create(updateFiles[j].Value))
				{
					using (var reader = new BinaryReader(File.Open(updateFiles[j].Key, FileMode.Open, FileAccess.Read)))
					{
						// A failed write throws to the caller, so no header announces a partial file.
						while ((bytesRead = reader.Read(buffer, 0, buffer.Length)) != 0)
						{
							output.Write(buffer, 0, bytesRead);
							totalRead += bytesRead;
						}
					}
				}
			}
		}

		/// <summary>
		/// Binds a new view model to the reused transfer view each time and shows it modally over
		/// the main window.
		/// </summary>
		private void On_FirmwareTransferCommand()
		{
			if (ManualFileTransferViewObject != null)
			{
				ManualFileTransferViewModel manualFileTransferViewModel = new ManualFileTransferViewModel(this, ManualFileTransferViewObject);
				ManualFileTransferViewObject.DataContext = manualFileTransferViewModel;
				ManualFileTransferViewObject.Owner = Window;
				ManualFileTransferViewObject.ShowDialog();
			}
		}

		/// <summary>
		/// Opens the analytics view modally, passing this view model to it.
		/// </summary>
		private void On_LogViewerCommand()
		{
			AnalyticsView analyticsView = new AnalyticsView(this);
			analyticsView.Owner = Window;
			analyticsView.ShowDialog();
		}

		#endregion

		#region Command parameters
		/// <summary>
		/// Both flags default to false; a null parameter sent to UpdateNowPCApp becomes
		/// ShouldAskForUpdate false and ShouldShowUpToDateMessage true.
		/// </summary>
		public class CheckUpdateCommandParameters
		{
			public bool ShouldAskForUpdate { get; set; }
			public bool ShouldShowUpToDateMessage { get; set; }
		}

		#endregion
	}
}
