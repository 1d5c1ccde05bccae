using System.Linq;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.Utilities
{
    /// <summary>
    /// Windows related utility operations
    /// </summary>
    public class WinUtility
    {
        /// <summary>
        /// Is Window currently open
        /// </summary>
        /// <typeparam name="T">Type of window to check</typeparam>
        /// <param name="name">Name of window to check</param>
        /// <returns></returns>
        public static bool IsWindowOpen<T>(string name = "") where T : Window
        {
            // Must run on the UI thread, and Application.Current must be set. With no name, any
            // open window of type T counts.
            if (string.IsNullOrEmpty(name))
            {
                return Application.Current.Windows.OfType<T>().Any();
            }
            // Compares names ordinally and case-sensitively.
            return Application.Current.Windows.OfType<T>().Any(w => w.Name.Equals(name));
        }
    }
}
