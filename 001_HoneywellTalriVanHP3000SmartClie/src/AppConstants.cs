/*
 * Holds the program's fixed file names, folder fragments and update type numbers, and works out
 * once the per-OEM values that depend on app.config. The static constructor reads 'AppCode' and
 * 'BuildType' and fetches the OEM information for that code. From it, it derives the application
 * names and the per-user, machine-wide, install and updater paths, and the properties only return
 * these cached fields. The constants are compile-time values, so reading them does not run that
 * constructor; the first read of a property does.
 */
using System;
using System.Linq;
using System.Configuration;
using System.IO;

namespace Honeywell.TalriVan.HP3000SmartClient.Common
{  
    /// <summary>
    /// If the static constructor throws, the runtime reports a TypeInitializationException on that
    /// and every later property access, so a missing 'AppCode' stops every caller that needs one of
    /// these paths.
    /// </summary>
    public class AppConstants
    {
        #region static fields

        //Shared Properties       
        private static QuickSetProSC.Resources.IOEMInformation _ioOemInformation;  
		private static string _appDataLocation;
		private static string _programDataLocation;
		private static string _installPath;	
        private static string _settingsFileName;
        private static string _appName;
        private static string _userFriendlyAppName;
        private static string _default_OEM_Code;
        private static string _updatordirectoryPath;
		private static string _appCode;
        private static string _buildType;
        private static string _appDataDownloadCenterLocation;
        #endregion

        public const string LOCAL_UPDATE_DB_NAME = "LocalUpdates.xml";
        public const uint SPLASH_SCREEN_CLOSE_MESSAGE = 1024; //WM_USER

        public const string HANDHELD_UPDATE_LOCATION = "Handheld";
        public const string YC_UPDATE_LOCATION = "YC";
        public const string HP2000_UPDATE_LOCATION = "HP2000DB";
        public const string PC_APP_UPSATE_LOCATION = "PC_App";
        public const string DEVICE_CONFIG_FILE_NAME = "Devices.xml";

        public const int HANDHELD_UPDATE_TYPE_ID = 2001;
        public const int SOFTWARE_ID = 1;

        public const int DB_UPDATE_TYPE_ID = 3;
        public const int YC_UPDATE_TYPE_ID = 4;
        public const int HP2000_UPDATE_TYPE_ID = 1002;

        public const string DB_FILE_NAME = "HP3000DB.dat";
        public const string DB_FILE_Extention = ".dat";
        public const string QSP_FIRMWARE_FILE_Extention = ".bin";
        public const string LAST_UPDATE_RUN_TIME_FILE_NAME = "LastUpdateRunTime.txt";
        public const string SPLASHER_EXE_FILE_NAME = "SmartClientSplash.exe";
        public const string QSP_FIRMWARE_FILE_NAME = "Handheld.bin";
        public const string YC_FIRMWARE_FILE_NAME_WITHOUT_EXTENTION = "YCSensor";
        
        public const string PROPERTY_FILE_NAME = @"\Data\Properties\Properties.txt";
        public const string OEMSettings_FILE_NAME = @"\Data\Settings\OEMSettings.bin";
        public const string QSP_FIRMWARE_DB_LOCATION = @"\Data\Firmware";
		public const string QSP_FIRMWARE_LOCATION = @"\Data\Firmware";
        public const string QSP_NGLOG_LOCATION = @"\Data\\NGLogs";
        public const string QSP_CONFIG_LOCATION = @"\Data\\Config";
        public const string QSP_DEVICE_FOLDER_NAME = "Devices";
        public const string QSP_NG_FIRMWARE_LOCATION = @"\Data\NGFirmware";
        public const string EMULATOR_FOLDER = "Emulator";
        public const string COPY_TO_SDCARD_FOLDER = "CopyToSDCard";
        public const string EMULATOR_EXECUTABLE_NAME = "HP3000_Win.exe";
        public const string OEM_SETTINGS_FILE_NAME = @"\Data\Settings\OEMSettings.bin";
        public const string OEM_SPLASH_IMAGE_PATH = @"\Data\Settings\Splash.bmp";
        public const string NGLOG_FOLDER = "NGLogs";
        public const string NGCONFIG_FOLDER = "Config";


        #region Public properties


        public static QuickSetProSC.Resources.IOEMInformation CurrentOEMInfromation
        {
            get
            {
                return AppConstants._ioOemInformation;
            }
        }

        public static string AppCode
        {
            get
            {
                return AppConstants._appCode;
            }
        }

        public static string BuildType
        {
            get
            {
                return AppConstants._buildType;
            }
        }
        

        public static string DEFAULT_OEM_CODE
        {
            get
            {
                return AppConstants._default_OEM_Code;
            }
        }

        /// <summary>
        /// Unlike the other update type IDs this one is not a constant: it is read from the OEM
        /// information chosen by AppCode, so it can differ between OEM builds.
        /// </summary>
        public static int PC_APP_UPDATE_TYPE_ID
        {
            get
            {
                return AppConstants._ioOemInformation.UpdateTypeId;
            }
        }

        public static string SettingsFileName
        {
            get
            {
                return AppConstants._settingsFileName;
            }
        }

        public static string AppDataLocation
        {
            get
            {
                return AppConstants._appDataLocation;
            }
        }

		public static string ProgramDataLocation
		{
			get
			{
				return AppConstants._programDataLocation;
			}
		}

		public static string InstallPath
		{
			get
			{
				return AppConstants._installPath;
			}
		}


        public static string AppName
        {
            get
            {
                return _appName;
            }
        }
        public static string UpdatordirectoryPath
        {
            get
            {
                return _updatordirectoryPath;
            }
        }

        public static string UserFriendlyAppName
        {
            get
            {
                return _userFriendlyAppName;
            }
        }

        public static string AppDataDownloadCenterLocation
        {
            get
            {
                return AppConstants._appDataDownloadCenterLocation;
            }
        }

        #endregion public properties

        static AppConstants()
        {
            // Taken from one fixed OEM information type rather than from AppCode, so it stays the
            // same whatever code is configured.
            _default_OEM_Code = new QuickSetProSC.Resources.TalriVanInformation().GenericId;               

            _appCode = ConfigurationManager.AppSettings["AppCode"];
            _buildType = ConfigurationManager.AppSettings["BuildType"];

            // Only AppCode is required; BuildType may be absent, and the string concatenations
            // below then treat its null as empty.
            if (string.IsNullOrEmpty(_appCode))
            {
                throw new SettingsMissingFromAPPConfigException("Either 'AppCode' is missing from configuration file or it has no value set.");
            }

            _ioOemInformation = QuickSetProSC.Resources.OEMInfromation.GetOemInformation(ConfigurationManager.AppSettings["AppCode"]);

            _appName = _ioOemInformation.PCAppName;

            // For example, a friendly name 'Client' with BuildType 'Beta' gives 'Client [Beta]';
            // without a build type the name is used unchanged.
            if (!string.IsNullOrEmpty(_buildType))
                _userFriendlyAppName = _ioOemInformation.PCUserFriendlyName + " [" + _buildType + "]";
            else _userFriendlyAppName = _ioOemInformation.PCUserFriendlyName;

            string appdatapath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string programdatapath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            // The build type is appended with no separator, so each build gets its own folders:
            // app name 'App' with BuildType 'Beta' gives '<ApplicationData>\AppBeta' per user,
            // '<CommonApplicationData>\AppBeta' machine-wide, and '<ApplicationData>\AppBeta_DC'
            // for the download center.
            _appDataLocation = appdatapath + "\\" + _appName + _buildType;
			_programDataLocation = programdatapath +"\\"+ _appName + _buildType;
            _appDataDownloadCenterLocation = _appDataLocation + "_DC";

			// Read from a machine-level environment variable named from the same pieces, e.g.
			// 'AppBetaPath'; it is null when that variable is not set, and nothing here checks it.
			_installPath = Environment.GetEnvironmentVariable(_appName + _buildType + "Path", EnvironmentVariableTarget.Machine);
			// Does not include the app name or build type, so every build and OEM gets the same
			// updater folder.
			_updatordirectoryPath = appdatapath + "\\" + "PC_APP_UPDATOR";

			_settingsFileName = "Settings.settings";
        }
    }
}
