/*
 * Writes the default OEM code and a built-in splash bitmap into the device's Data\Settings folder.
 * HasOEMInitialized turns true only after both writes have returned.
 */
using System.IO;
using System.Windows;

using Ionic.Zip;
using MahApps.Metro.Controls.Dialogs; 

using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Common;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public class OEMInitializer
    {
        bool _hasOEMInitialized = false;
        string _devicePath = string.Empty;
        string _settingsFilePath = string.Empty;

        public OEMInitializer(string devicePath)
        {
            _devicePath = devicePath;
            _settingsFilePath = devicePath + "\\\\Data\\Settings\\OEMSettings.bin";
        }

        public void InitializeOEM()
        {
            // Passing false for append replaces any existing settings file, and DEFAULT_OEM_CODE
            // is written as text.
            StreamWriter streamWriter = new StreamWriter(_settingsFilePath, false);
            streamWriter.Write(AppConstants.DEFAULT_OEM_CODE);
            streamWriter.Close();

            TalrivanLogo talrivanLogo = new TalrivanLogo();
            // Replaces any existing splash image with the bitmap bytes held by TalrivanLogo.
            File.WriteAllBytes(_devicePath + "\\\\Data\\Settings\\Splash.bmp", talrivanLogo.talrivan_bmp);
            // Set only after both writes succeed. An exception from either write leaves it false.
            _hasOEMInitialized = true;
        }

        public bool HasOEMInitialized
        {
            get { return _hasOEMInitialized; }
        }
    }
}
