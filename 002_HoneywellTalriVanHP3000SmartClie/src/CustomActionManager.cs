/*
 * Runs the installer's custom actions for an application whose per-user data folder is
 * "%AppData%\<appName><buildType>", and writes a shared HTML log named CustomActions_Log.html in
 * that folder. On install, it writes AppCode and BuildType into the appSettings of three
 * executables' .config files and sets the client endpoint address in two of them. Each step
 * reopens its config file from disk and saves it, so later steps see earlier writes. On uninstall,
 * it deletes the data and install folders recursively, plus a LocalUpdates.xml kept in a sibling
 * "_DC" folder. The other helpers write a Version entry into Settings.settings files, read or
 * write appSettings of an executable located through a machine environment variable, and start the
 * launcher.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Honeywell.TalriVan.HP3000SmartClient.Common;


namespace Honeywell.TalriVan.HP3000SmartClient.InstallerCustomAction
{
    public class CustomActionManager
    {
        /// <summary>
        /// With appName "App" and buildType "Beta", the folder is "%AppData%\AppBeta", the main
        /// program is "&lt;installPath&gt;\AppBeta.exe" and the launcher is
        /// "&lt;installPath&gt;\AppLauncherBeta.exe". The updater name has no buildType suffix.
        /// </summary>
        public void OnInstall(string installPath, string version, string oemCode, string appName, string buildType, string updateServiceLocation)
        {
            string appDataLocation = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + appName + buildType ;
            String LogAppDataLocation = appDataLocation + Path.DirectorySeparatorChar + "CustomActions_Log.html";
            // The log is created before the try block so the catch below can use it; each helper
            // builds its own LogFile on the same path.
            LogFile logFile = new LogFile(LogAppDataLocation, true, LogFile.LogType.XHTML_Plain, LogFile.LogLevel.All);
            logFile.LogHeader("In Custom Action: OnInstall");
            logFile.Log("buildType: " + buildType);
            try
            {
                // Every helper's log and the later settings writes expect this folder, so it is
                // made before any config edit.
                if (!Directory.Exists(appDataLocation))
                    Directory.CreateDirectory(appDataLocation);

                string executableLocation = installPath + "\\" + appName + buildType + ".exe";
                string qsProLauncherLocation = installPath + "\\" + appName + "Launcher" + buildType + ".exe";
                string updatorLocation = installPath + "\\PCUpdator.exe";


                //Write oemCodee to Qsp App, QsPLauncher and Updator
                UpdateConfig("AppCode", oemCode, executableLocation, appDataLocation);
                UpdateConfig("AppCode", oemCode, qsProLauncherLocation, appDataLocation);
                UpdateConfig("AppCode", oemCode, updatorLocation, appDataLocation);

                //Write UpdateService location to Qsp App settings
                UpdateEndPoint(appDataLocation, executableLocation, updateServiceLocation);

                //write buildType to Qsp App, QsPLauncher and Updator
                UpdateConfig("BuildType", buildType, executableLocation, appDataLocation);
                // ConfigurationManager and XmlDocument both save the same ".exe.config" here. This
                // interleaving keeps both kinds of edit only because each call reloads the file
                // first.
                UpdateConfig("BuildType", buildType, qsProLauncherLocation, appDataLocation);
                UpdateConfig("BuildType", buildType, updatorLocation, appDataLocation);

                // Write UpdateService location to QsP Launcher App settings
                UpdateEndPoint(appDataLocation, qsProLauncherLocation, updateServiceLocation);
            }
            catch (Exception e)
            {
                // An exception stops all remaining steps, but it is only logged and the method
                // returns normally.
                logFile.LogHeader("In OnInstall");
                logFile.LogException(e);
            }
        }

        /// <summary>
        /// Sets the address attribute of the first endpoint element in document order under
        /// system.serviceModel/client, at any depth because of the "//" axes. It then writes the
        /// document back to "&lt;fileName&gt;.config", for example "AppBeta.exe.config".
        /// </summary>
        private void UpdateEndPoint(string appDataLocation, string fileName, string updateServiceLocation)
        {
            String LogAppDataLocation = appDataLocation + Path.DirectorySeparatorChar + "CustomActions_Log.html";
            LogFile logFile = new LogFile(LogAppDataLocation, true, LogFile.LogType.XHTML_Plain, LogFile.LogLevel.All);
            string xPath = "//system.serviceModel//client//endpoint";

            XmlDocument document = loadConfigDocument(appDataLocation, fileName);
            XmlNode node = document.SelectSingleNode(xPath);

            if (node == null)
            {
                logFile.Log("Error. Could not find endpoint node in config file.");

            }
            try
            {
                // If the address attribute is missing or the save fails, the exception lands in
                // the catch below and is logged, so the file is left as it was.
                node.Attributes["address"].Value = updateServiceLocation;
                document.Save(fileName + ".config");
            }
            catch (Exception e)
            {
                logFile.Log("Error. Could not find update endpoint.");
                logFile.LogException(e);
            }
        }

        /// <summary>
        /// The document is constructed before Load, so a missing file yields an empty, non-null
        /// XmlDocument. Only FileNotFoundException is caught; malformed XML or a missing directory
        /// throws to the caller.
        /// </summary>
        public static XmlDocument loadConfigDocument(string appDataLocation, string fileName)
        {
            String LogAppDataLocation = appDataLocation + Path.DirectorySeparatorChar + "CustomActions_Log.html";
            LogFile logFile = new LogFile(LogAppDataLocation, true, LogFile.LogType.XHTML_Plain, LogFile.LogLevel.All);

            XmlDocument document = null;
            try
            {
                document = new XmlDocument();
                document.Load(fileName + ".config");
            }
            catch (FileNotFoundException fnf)
            {
                logFile.LogException(fnf);
                logFile.Log("No configuration file found.");
            }
            return document;
        }

        /// <summary>
        /// The existing destination is deleted first because File.Move throws when the destination
        /// already exists.
        /// </summary>
        private static void RenameFile(string source, string destination)
        {
            if (File.Exists(destination))
                File.Delete(destination);

            File.Move(source, destination);
        }
        /// <summary>
        /// OpenExeConfiguration takes the executable path and opens "&lt;fileName&gt;.config", so
        /// the executable itself must exist, which is checked first. The key must already be in
        /// appSettings: Settings[key] returns null for an absent key, the assignment throws, and
        /// the exception is logged with nothing saved.
        /// </summary>
        private void UpdateConfig(string key, string value, string fileName, string appDataLocation)
        {
            String LogAppDataLocation = appDataLocation + Path.DirectorySeparatorChar + "CustomActions_Log.html";

            LogFile logFile = new LogFile(LogAppDataLocation, true, LogFile.LogType.XHTML_Plain, LogFile.LogLevel.All);
            if (File.Exists(fileName))
            {
                try
                {
                    var cfgFile = ConfigurationManager.OpenExeConfiguration(fileName);

                    if (cfgFile != null)
                    {
                        logFile.Log(cfgFile.FilePath);
                        logFile.Log("Key:" + key);
                        logFile.Log("Value:" + value);
                        cfgFile.AppSettings.Settings[key].Value = value;
                        cfgFile.Save();
                    }
                    else
                    {
                        logFile.Log("Unable to get the config file object", LogFile.LogLevel.Error);
                    }
                }
                catch (Exception ex)
                {
                    logFile.LogException(ex);
                }
            }
            else
            {
                logFile.LogHeader("File Not found:" + fileName);
            }
        }

        /// <summary>
        /// Deletes the data folder before the install folder. If the first deletion fails, the
        /// second is skipped and the error is logged inside the data folder.
        /// </summary>
        public static void OnUnInstall(string installPath, string appName, string oemCode, string buildType)
        {
            string appDataLocation = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + appName + buildType;
            try
            {
                DeleteEntries(appDataLocation);
                DeleteEntries(installPath);
            }
            catch (Exception e)
            {
                String LogAppDataLocation = appDataLocation + Path.DirectorySeparatorChar + "CustomActions_Log.html";
                LogFile logFile = new LogFile(LogAppDataLocation, true, LogFile.LogType.XHTML_Plain, LogFile.LogLevel.All);
                logFile.LogHeader("In OnUnInstall");
                logFile.LogException(e);
            }
        }

        /// <summary>
        /// Creates "&lt;folder&gt;\&lt;appName&gt;" if needed, loads Settings.settings or starts an
        /// empty document, then ensures a Settings element containing a Setting with the given Key.
        /// For example, key "Version" and value "2.1" produce &lt;Setting Key="Version" Value="2.1"
        /// /&gt;. Errors are always logged under ApplicationData, whatever folder is passed.
        /// </summary>
        static void UpdateAppData(string key, string value, Environment.SpecialFolder folder, string appName)
        {
            string appDataLocation = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + appName;
            try
            {
                string filePath = Environment.GetFolderPath(folder);
                filePath = filePath + Path.DirectorySeparatorChar + appName;

                Directory.CreateDirectory(filePath);

                // The settings file is the one the programs read, for example
                // "<folder>\App\Settings.settings".
                filePath = filePath + Path.DirectorySeparatorChar + "Settings.settings";
                XmlDocument document = new XmlDocument();

                if (File.Exists(filePath))
                {
                    document.Load(filePath);
                }
                // "//Settings" finds the element at any depth. If an existing file has a different
                // root element and no Settings, the AppendChild below throws, since XML allows one
                // root, and the error is logged.
                XmlNode node = document.SelectSingleNode("//Settings");
                if (node == null)
                {
                    node = document.CreateElement("Settings");
                    document.AppendChild(node);
                }

                // The key is placed inside single quotes in the XPath, so the lookup matches the
                // Key attribute exactly.
                XmlNode node2 = node.SelectSingleNode("Setting[@Key='" + key + "']");

                if (node2 == null)
                {
                    node2 = document.CreateElement("Setting");
                    node.AppendChild(node2);
                }

                XmlAttribute attr = null;
                if ((attr = node2.Attributes["Key"]) == null)
                {
                    attr = document.CreateAttribute("Key");
                    node2.Attributes.Append(attr);
                }
                // Key is reassigned even on a found node, where it already equals key; this only
                // matters for a newly created element.
                attr.Value = key;

                if ((attr = node2.Attributes["Value"]) == null)
                {
                    attr = document.CreateAttribute("Value");
                    node2.Attributes.Append(attr);
                }
                attr.Value = value;

                document.Save(filePath);
            }
            catch (Exception e)
            {
                String LogAppDataLocation = appDataLocation + Path.DirectorySeparatorChar + "CustomActions_Log.html";
                LogFile logFile = new LogFile(LogAppDataLocation, true, LogFile.LogType.XHTML_Plain, LogFile.LogLevel.All);
                logFile.LogHeader("In UpdateAppData");
                logFile.LogException(e);
            }
        }

        /// <summary>
        /// Used for both the data folder and the install path. For "%AppData%\AppBeta" it also
        /// removes "%AppData%\AppBeta_DC\LocalUpdates.xml", but leaves the "_DC" folder itself in
        /// place.
        /// </summary>
        private static void DeleteEntries(string appDataLocation)
        {
            // Remove installed files
            if (Directory.Exists(appDataLocation))
            {
                DeleteDirectory(appDataLocation);
            }

            // Remove downloaded updates
            string AppDataLocation = appDataLocation + "_DC";

            if (Directory.Exists(AppDataLocation))
            {

                if (File.Exists(AppDataLocation + "\\LocalUpdates.xml"))
                {
                    File.Delete(AppDataLocation + "\\LocalUpdates.xml");
                }

            }
        }

        /// <summary>
        /// Works depth first: each file's attributes are reset to Normal so read-only files can be
        /// deleted, then subfolders are emptied recursively. That leaves the folder empty, so the
        /// non-recursive Directory.Delete succeeds.
        /// </summary>
        public static void DeleteDirectory(string target_dir)
        {
            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
            {
                DeleteDirectory(dir);
            }

            Directory.Delete(target_dir, false);
        }

        /// <summary>
        /// Every exception from the delete is swallowed, so a caller cannot tell whether the file
        /// is gone.
        /// </summary>
        private static void SafeDeleteFile(string filePath)
        {
            try
            {
                File.Delete(filePath);
            }
            catch
            {
            }
        }
        /// <summary>
        /// The executable's folder comes from a machine-level environment variable. If the variable
        /// is unset, the null concatenates to just "\QuickSetProSC.exe". Removing the key first
        /// lets Add succeed whether or not the key existed, since Remove on an absent key does
        /// nothing.
        /// </summary>
        public static void UpdateAppSettings(string key, string value)
        {
            string SmartClientLocation = Environment.GetEnvironmentVariable("QuickSetProSmartClientPath", System.EnvironmentVariableTarget.Machine);
            SmartClientLocation += Path.DirectorySeparatorChar + "QuickSetProSC.exe";
            var cfgFile = ConfigurationManager.OpenExeConfiguration(SmartClientLocation);

            cfgFile.AppSettings.Settings.Remove(key);
            cfgFile.AppSettings.Settings.Add(key, value);
            cfgFile.Save(ConfigurationSaveMode.Modified, true);
        }
        /// <summary>
        /// An absent key makes Settings[key] null, so reading Value throws; nothing here catches
        /// it.
        /// </summary>
        public string ReadAppSettings(string key)
        {
            string SmartClientLocation = Environment.GetEnvironmentVariable("QuickSetProSmartClientPath", System.EnvironmentVariableTarget.Machine);
            SmartClientLocation += Path.DirectorySeparatorChar + "QuickSetProSC.exe";
            var cfgFile = ConfigurationManager.OpenExeConfiguration(SmartClientLocation);
            return cfgFile.AppSettings.Settings[key].Value;
        }

        /// <summary>
        /// Writes the version into both the machine-wide and the per-user Settings.settings under
        /// "&lt;appName&gt;", which has no buildType suffix, unlike OnInstall. UpdateAppData logs
        /// its own failures, so a failed first write does not prevent the second.
        /// </summary>
        public void PatchInstall(string executableVersion, string appName)
        {
            string appDataLocation = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + appName;
            try
            {
                UpdateAppData("Version", executableVersion, Environment.SpecialFolder.CommonApplicationData, appName);
                UpdateAppData("Version", executableVersion, Environment.SpecialFolder.ApplicationData, appName);
            }
            catch (Exception e)
            {
                String LogAppDataLocation = appDataLocation + Path.DirectorySeparatorChar + "CustomActions_Log.html";
                LogFile logFile = new LogFile(LogAppDataLocation, true, LogFile.LogType.XHTML_Plain, LogFile.LogLevel.All);
                logFile.LogHeader("In PatchInstall");
                logFile.LogException(e);
            }
        }

        /// <summary>
        /// Process.Start returns once the launcher is started, without waiting for it to exit. A
        /// missing executable is logged rather than thrown.
        /// </summary>
        public void StartQuickSetProLauncher(string installPath, string appName, string oemCode, string buildType)
        {
            // The folder and the launcher are named as in OnInstall, "<appName>Launcher<buildType>.exe".
            string appDataLocation = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + appName + buildType;
            try
            {
                 Process.Start(installPath + "\\" + appName + "Launcher" + buildType + ".exe");
            }
            catch (Exception e)
            {
                String LogAppDataLocation = appDataLocation + Path.DirectorySeparatorChar + "CustomActions_Log.html";
                LogFile logFile = new LogFile(LogAppDataLocation, true, LogFile.LogType.XHTML_Plain, LogFile.LogLevel.All);
                logFile.LogHeader("In StartQuickSetProLauncher");
                logFile.LogException(e);
            }
        }
    }
}
