/*
 * Lists the error outcomes of device communication and updates as distinct values from 1 to 18; it
 * is not a Flags enum, so values are not combined.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public enum ErrorTypes
    {
        AutoEjectFailed = 1,
        DeviceDisconnected = 2,
        ErrorInQSPFirmwareDownload = 3,
        ErrorInQSPDBDownload = 4,
        /// <summary>
        /// A combined firmware and database failure has its own member instead of joining 3 and 4.
        /// </summary>
        ErrorInQSPFirmwareANDDBDownload = 5,
        ErrorInTransfer = 6,
        UnknownError = 7,
        UnableToRetriveDevice = 8,
        ErrorInQSPSCVersionRetrival = 9,
        ErrorInQSPFirmwareVersionRetrival = 10,
        ErrorInQSPDBVersionRetrival = 11,
        NoInternet = 12,
        DBFileNotAvailable = 13,
        /// <summary>
        /// NoError is 14, not 0, so a default ErrorTypes value matches no named member.
        /// </summary>
        NoError = 14,
        NoSpaceAvailable = 15,
        ErrorInHP2000DBDownload = 16,
        ErrorInQSPSCDownload = 17,
        ErrorInUpgradeQSPSC = 18
    }
}
