using System;
using Honeywell.TalriVan.HP3000SmartClient.InstallerCustomAction;

namespace InstallerExample
{
    /// <summary>
    /// Does the Windows Installer's part for the custom actions:
    ///   install   FOLDER VERSION OEMCODE APPNAME BUILDTYPE SERVICEURL
    ///   uninstall FOLDER OEMCODE APPNAME BUILDTYPE
    /// FOLDER holds the three programs (APPNAME+BUILDTYPE.exe, APPNAME+"Launcher"+BUILDTYPE.exe,
    /// PCUpdator.exe) with their .exe.config files.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 7 && args[0] == "install")
            {
                var manager = new CustomActionManager();
                manager.OnInstall(args[1], args[2], args[3], args[4], args[5], args[6]);
                manager.PatchInstall(args[2], args[4] + args[5]);
                // The install folder the programs read through AppConstants.InstallPath.
                Environment.SetEnvironmentVariable(args[4] + args[5] + "Path", args[1], EnvironmentVariableTarget.Machine);
                return 0;
            }
            if (args.Length == 5 && args[0] == "uninstall")
            {
                CustomActionManager.OnUnInstall(args[1], args[3], args[2], args[4]);
                Environment.SetEnvironmentVariable(args[3] + args[4] + "Path", null, EnvironmentVariableTarget.Machine);
                return 0;
            }
            Console.Error.WriteLine("usage: InstallerExample install FOLDER VERSION OEMCODE APPNAME BUILDTYPE SERVICEURL");
            Console.Error.WriteLine("       InstallerExample uninstall FOLDER OEMCODE APPNAME BUILDTYPE");
            return 2;
        }
    }
}
