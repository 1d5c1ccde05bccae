using System.Diagnostics;

namespace Honeywell.TalriVan.HP3000SmartClient.Utilities
{
    public static class ProcessExtensions
    {
        /// <summary>
        /// True while the process has not exited.
        /// </summary>
        public static bool IsRunning(this Process process)
        {
            return !process.HasExited;
        }
    }
}
