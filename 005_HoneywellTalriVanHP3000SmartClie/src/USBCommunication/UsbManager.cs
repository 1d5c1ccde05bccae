using System;
using System.Management;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    /// <summary>
    /// Raises StateChanged when a volume arrives (Added) or goes (Removed), from WMI volume change
    /// events, and lists the attached product disks.
    /// </summary>
    public class UsbManager : IDisposable
    {
        /// <summary>
        /// Matched as a case-insensitive substring of the USB disk model.
        /// </summary>
        private const string ProductName = "TALRIVAN HP3000";
        private readonly ManagementEventWatcher _watcher;

        public event UsbStateChangedEventHandler StateChanged;

        public UsbManager()
        {
            // EventType 2 is a volume arrival and 3 a removal.
            _watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_VolumeChangeEvent WHERE EventType = 2 OR EventType = 3"));
            _watcher.EventArrived += _watcher_EventArrived;
            _watcher.Start();
        }

        private void _watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string driveName = Convert.ToString(e.NewEvent.Properties["DriveName"].Value);
            UsbStateChange state = Convert.ToInt32(e.NewEvent.Properties["EventType"].Value) == 2 ? UsbStateChange.Added : UsbStateChange.Removed;
            if (!string.IsNullOrEmpty(driveName) && StateChanged != null)
                StateChanged(new UsbStateChangedEventArgs(state, new UsbDisk(driveName)));
        }

        /// <summary>
        /// The attached USB disks whose model contains the product name, only the one named
        /// driveName (e.g. "E:") unless driveName is empty. Only the first partition of each disk
        /// and its first logical disk are considered.
        /// </summary>
        public static UsbDiskCollection GetAvailableDisksStatic(string driveName)
        {
            var diskCol = new UsbDiskCollection();
            var disks = new ManagementObjectSearcher("select DeviceID, Model from Win32_DiskDrive where InterfaceType='USB'");
            foreach (ManagementObject diskObj in disks.Get())
            {
                if (diskObj["Model"] == null || diskObj["Model"].ToString().IndexOf(ProductName, 0, StringComparison.InvariantCultureIgnoreCase) < 0) continue;

                var diskDriveToDiskPartition = new ManagementObjectSearcher(
                    string.Format("associators of {{Win32_DiskDrive.DeviceID='{0}'}} where AssocClass = Win32_DiskDriveToDiskPartition", diskObj["DeviceID"])).First();
                if (diskDriveToDiskPartition == null) continue;

                var logicalDiskToPartition = new ManagementObjectSearcher(
                    string.Format("associators of {{Win32_DiskPartition.DeviceID='{0}'}} where AssocClass = Win32_LogicalDiskToPartition",
                    diskDriveToDiskPartition["DeviceID"])).First();
                if (logicalDiskToPartition == null) continue;

                if (!string.IsNullOrEmpty(driveName) && !logicalDiskToPartition["Name"].Equals(driveName)) continue;

                var volumeInfo = new ManagementObjectSearcher(string.Format("select FreeSpace, Size, VolumeName,DeviceID from Win32_LogicalDisk where Name='{0}'",
                    logicalDiskToPartition["Name"])).First();

                diskCol.Add(new UsbDisk(logicalDiskToPartition["Name"].ToString())
                {
                    Model = diskObj["Model"].ToString(),
                    Volume = volumeInfo["VolumeName"].ToString(),
                    FreeSpace = (ulong)volumeInfo["FreeSpace"],
                    Size = (ulong)volumeInfo["Size"]
                });
            }
            return diskCol;
        }

        public void Dispose()
        {
            _watcher.Stop();
            _watcher.Dispose();
        }
    }
}
