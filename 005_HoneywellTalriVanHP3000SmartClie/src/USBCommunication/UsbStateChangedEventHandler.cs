/*
 * Defines a USB state callback that receives only its event arguments and no sender.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public delegate void UsbStateChangedEventHandler(UsbStateChangedEventArgs e);
}
