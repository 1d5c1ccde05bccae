namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    /// <summary>
    /// A handheld as Devices.xml lists it: its chip serial number and the name shown for it.
    /// </summary>
    public class Device
    {
        public string SerialNumber { get; set; }

        public string Name { get; set; }
    }
}
