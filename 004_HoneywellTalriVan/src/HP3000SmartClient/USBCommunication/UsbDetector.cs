/*
 * Declares the kinds of USB state change and the handler signature that receives their
 * UsbStateChangedEventArgs.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    #region Enumurations and Delegates
    public enum UsbStateChange
    {
        Added,
        Removing,
        Removed
    }

    public delegate void UsbStateChangedEventHandler(UsbStateChangedEventArgs e);
    #endregion //Enumurations and Delegates
}
