using System;
using System.IO;
using System.Xml;
using Honeywell.TalriVan.HP3000SmartClient.Common;

namespace Honeywell.TalriVan.HP3000SmartClient.Utilities
{
    public static class AppDataHelper
    {
        /// <summary>
        /// Reads a value the installer wrote to Settings.settings in the app data folder. Returns
        /// an empty string when the key is absent and throws when the file is missing.
        /// </summary>
        public static string ReadAppData(string key)
        {
            var currentValue = String.Empty;

            var path = AppConstants.AppDataLocation + Path.DirectorySeparatorChar + AppConstants.SettingsFileName;

            if (File.Exists(path))
            {
                var doc = new XmlDocument();
                doc.Load(path);
                var settingsNode = doc.SelectSingleNode("//Settings//Setting[@Key='" + key + "']");
                if (settingsNode != null)
                {
                    currentValue = settingsNode.Attributes["Value"].Value;
                }
            }
            else
            {
                throw new FileNotFoundException("Settings file is missing from app data!");
            }

            return currentValue;
        }
    }
}
