using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace Honeywell.TalriVan.HP3000SmartClient.Utilities
{
    public static class MessageBoxExtensions
    {
        /// <summary>
        /// Shows a modal message dialog over the window and returns the button the user chose;
        /// it must be called on the window's dispatcher thread.
        /// </summary>
        public static MessageDialogResult ShowMyMessageBox(this MetroWindow window, string title, string message,
            MessageDialogStyle style, MetroDialogSettings settings)
        {
            return window.ShowModalMessageExternal(title, message, style, settings);
        }
    }
}
