namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    /// <summary>
    /// A USB disk by its drive name, e.g. "E:", with the model, volume label and sizes read from WMI.
    /// </summary>
    public class UsbDisk
    {
        public UsbDisk(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string Model { get; set; }

        public string Volume { get; set; }

        public ulong FreeSpace { get; set; }

        public ulong Size { get; set; }
    }
}
