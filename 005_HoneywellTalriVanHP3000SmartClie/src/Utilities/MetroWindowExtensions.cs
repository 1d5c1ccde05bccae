using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace Honeywell.TalriVan.HP3000SmartClient.Utilities
{
    public static class MetroWindowExtensions
    {
        /// <summary>
        /// Shows the message over the window and returns the button chosen once it is closed. Runs
        /// on the window's UI thread.
        /// </summary>
        public static MessageDialogResult ShowMyMessageBox(this MetroWindow window, string title, string message,
            MessageDialogStyle style, MetroDialogSettings settings)
        {
            return window.ShowModalMessageExternal(title, message, style, settings);
        }
    }
}
