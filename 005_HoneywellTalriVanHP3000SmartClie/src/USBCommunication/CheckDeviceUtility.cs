using System.IO;
using System.Windows;
using Honeywell.TalriVan.HP3000SmartClient.Common;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public static class CheckDeviceUtility
    {
        /// <summary>
        /// True while the handheld stored by QSPDeviceSyncManager is attached, that is while its
        /// Properties file can still be found.
        /// </summary>
        public static bool CheckDeviceAvailable()
        {
            UsbDisk disk = Application.Current.Properties["HP3000Disk"] as UsbDisk;
            return disk != null && File.Exists(disk.Name + AppConstants.PROPERTY_FILE_NAME);
        }
    }
}
