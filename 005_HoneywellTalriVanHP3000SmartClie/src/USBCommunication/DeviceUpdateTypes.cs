/*
 * The flag values are powers of two, so NewDatabase | NewFirmware yields 3.
 */
using System;
namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    [Flags]
    public enum DeviceUpdateTypes
    {
        NewDatabase = 1,
        NewFirmware = 2,
        NewOEM = 4
    }
}
