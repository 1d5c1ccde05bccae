/*
 * Names the USB device states; Added is 0, so it is the default value.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public enum UsbStateChange
    {
        Added = 0,
        Removing = 1,
        Removed = 2
    }
}
