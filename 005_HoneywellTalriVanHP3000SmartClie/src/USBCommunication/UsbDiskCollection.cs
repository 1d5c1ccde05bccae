using System.Collections.ObjectModel;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    /// <summary> 
    /// Represents a collection of <see cref="UsbDisk"/> that provides
    ///  notifications when items get added, removed, or when the whole list is refreshed.
    /// </summary>
    public class UsbDiskCollection : ObservableCollection<UsbDisk>
    {
        /// <summary>
        /// Contains a function which checks whether given usb disk already exist or not.
        /// Returns boolean depending upon whether given usb disk already exist or not.
        /// </summary>
        /// <param name="name">Name of USB disk, we have to search.</param>
        /// <returns>True if usb disk already exist else false</returns>
        public bool Contains(string name)
        {
            // Names match by exact, case-sensitive equality, and a null name matches disks whose
            // Name is null.
            return this.AsQueryable().Any(d => d.Name == name);
        }

        /// <summary>
        /// Contains a function which removes the usb disk.
        /// Returns boolean depending upon whether usb disk removed successfully or not.
        /// </summary>
        /// <param name="name">Name of USB disk, we have to remove.</param>
        /// <returns>True if disk removed successfully</returns>
        public bool Remove(string name)
        {
            // Only the first disk with this name is removed; any others with the same name stay in
            // the list.
            UsbDisk disk = this.AsQueryable().Where(d => d.Name == name).Select(d => d).FirstOrDefault();
            if (disk != null)
            {
                // Calls the inherited UsbDisk overload, which raises CollectionChanged, so this
                // method does not recurse.
                return this.Remove(disk);
            }
            return false;
        }
    }
}
