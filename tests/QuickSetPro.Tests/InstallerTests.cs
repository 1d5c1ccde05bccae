/*
 * Runs the installer's custom actions against temporary folders. The first test creates empty
 * program files, each with a minimal config, and runs the install steps. It checks that every
 * config gets the app code and build type, that only the launcher's config gets the service
 * address, and that the stored version can be read back. It then uninstalls and checks the data
 * folders are gone, and a finally block removes whatever was created. The second test puts an
 * executable shell script where the launcher is expected and waits for the marker file it touches.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using Honeywell.TalriVan.HP3000SmartClient.InstallerCustomAction;
using Xunit;

namespace QuickSetPro.Tests
{
    public class InstallerTests
    {
        /// <summary>
        /// Holds empty AppCode and BuildType settings for the installer to fill and one endpoint
        /// with an old address, so the test can tell which configs received the new address.
        /// </summary>
        const string Config = "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"AppCode\" value=\"\"/><add key=\"BuildType\" value=\"\"/></appSettings>"
            + "<system.serviceModel><client><endpoint address=\"http://old\" binding=\"basicHttpBinding\" contract=\"Updater.IUpdateProvider\"/></client></system.serviceModel></configuration>";

        [Fact]
        public void InstallWritesTheConfigsAndTheVersionTheProgramsReadAndUninstallRemovesThem()
        {
            // A random eight-character suffix keeps these folders apart from any real installation
            // and from earlier runs.
            string appName = "QspInstallTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string folder = Path.Combine(Path.GetTempPath(), appName);
            // The roaming data folder <AppName><BuildType>; uninstall must remove it, along with
            // the index file in its _DC sibling.
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + appName + "Beta";
            Directory.CreateDirectory(folder);
            // The program exes are named <AppName><BuildType>.exe and
            // <AppName>Launcher<BuildType>.exe, while PCUpdator.exe keeps a fixed name.
            string[] exes = { appName + "Beta.exe", appName + "LauncherBeta.exe", "PCUpdator.exe" };
            foreach (string exe in exes)
            {
                File.WriteAllText(Path.Combine(folder, exe), "");
                File.WriteAllText(Path.Combine(folder, exe + ".config"), Config);
            }
            try
            {
                var manager = new CustomActionManager();
                // Passes the install folder, version 2.5.1, app code, app name, build type Beta
                // and the service address that should land in the launcher's config.
                manager.OnInstall(folder, "2.5.1", "t8ku0nja", appName, "Beta", "http://127.0.0.1:8765/UpdateService");
                // PatchInstall is given the programs' data folder name, <AppName><BuildType>.
                manager.PatchInstall("2.5.1", AppConstants.AppName + AppConstants.BuildType);

                foreach (string exe in exes)
                {
                    var config = ConfigurationManager.OpenExeConfiguration(Path.Combine(folder, exe));
                    Assert.Equal("t8ku0nja", config.AppSettings.Settings["AppCode"].Value);
                    Assert.Equal("Beta", config.AppSettings.Settings["BuildType"].Value);
                }
                Assert.Contains("http://127.0.0.1:8765/UpdateService", File.ReadAllText(Path.Combine(folder, exes[1] + ".config")));
                Assert.Contains("http://old", File.ReadAllText(Path.Combine(folder, exes[2] + ".config")));

                // The version is read back through AppDataHelper rather than by opening the file
                // directly.
                Assert.Equal("2.5.1", AppDataHelper.ReadAppData("Version"));

                // No sync has run here, so the _DC folder and its index are created by hand for
                // uninstall to delete.
                Directory.CreateDirectory(appData + "_DC");
                File.WriteAllText(appData + "_DC\\LocalUpdates.xml", "<LocalUpdates/>");
                CustomActionManager.OnUnInstall(folder, appName, "t8ku0nja", "Beta");
                Assert.False(Directory.Exists(appData));
                Assert.False(File.Exists(appData + "_DC\\LocalUpdates.xml"));
            }
            finally
            {
                // Removes every folder the steps above may have created, including one under
                // common application data named from AppConstants, whether or not an assertion
                // failed.
                foreach (string dir in new[] { folder, appData, appData + "_DC", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + AppConstants.AppName + AppConstants.BuildType })
                    if (Directory.Exists(dir)) Directory.Delete(dir, true);
                // File.Delete does not throw when the settings file is absent.
                File.Delete(AppConstants.AppDataLocation + "\\" + AppConstants.SettingsFileName);
            }
        }

        // The installer's last step starts the launcher it installed, <AppName>Launcher<BuildType>.exe;
        // here a shell script stands in for that exe.
        [Fact]
        public void StartQuickSetProLauncherStartsTheInstalledLauncher()
        {
            string folder = Path.Combine(Path.GetTempPath(), "QspLaunch" + Guid.NewGuid().ToString("N"));
            string started = Path.Combine(folder, "started");
            string launcher = Path.Combine(folder, "QspLauncherBeta.exe");
            Directory.CreateDirectory(folder);
            try
            {
                // The script only touches the marker file, so the marker appearing proves the
                // launcher was run.
                File.WriteAllText(launcher, "#!/bin/sh\ntouch '" + started + "'\n");
                // The script needs the execute bit before it can be started as a program;
                // WaitForExit ensures chmod has finished first.
                Process.Start("chmod", "+x " + launcher).WaitForExit();
                // With app name Qsp and build type Beta, the expected launcher is
                // QspLauncherBeta.exe, which is the script written above.
                new CustomActionManager().StartQuickSetProLauncher(folder, "Qsp", "t8ku0nja", "Beta");
                // Polls up to 50 times at 100 ms, about five seconds, because the launcher runs in
                // its own process and may not have finished when the call returns.
                for (int i = 0; i < 50 && !File.Exists(started); i++)
                    Thread.Sleep(100);
                Assert.True(File.Exists(started));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
