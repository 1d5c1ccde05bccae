/*
 * Wraps a list of Device items that starts empty; the setter can replace the list, even with null.
 */
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public class Devices
    {
        private List<Device> _devices;

        public List<Device> DevceList
        {
            get { return _devices; }
            set { _devices = value; }
        }

        public Devices()
        {
            _devices = new List<Device>();
        }
    }
}
