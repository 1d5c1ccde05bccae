using System;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public class UsbStateChangedEventArgs : EventArgs
    {
        public UsbStateChangedEventArgs(UsbStateChange state, UsbDisk disk)
        {
            State = state;
            Disk = disk;
        }

        public UsbStateChange State { get; private set; }

        public UsbDisk Disk { get; private set; }
    }
}
