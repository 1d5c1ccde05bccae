/*
 * Holds an empty SyncManager type with no fields or methods.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public class SyncManager
    {       
    }
}
