using System.Management;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public static class WmiExtensions
    {
        /// <summary>
        /// The first object the query returns, or null when it returns none.
        /// </summary>
        public static ManagementObject First(this ManagementObjectSearcher searcher)
        {
            foreach (ManagementObject item in searcher.Get())
                return item;
            return null;
        }
    }
}
