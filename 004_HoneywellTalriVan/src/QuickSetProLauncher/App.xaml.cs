using System.Windows;

namespace Honeywell.TalriVan.QuickSetProLauncher
{
    /// <summary>
    /// Starts MainWindow, the hidden window that owns the tray icon. It never closes, so the
    /// launcher runs until the session ends.
    /// </summary>
    public partial class App : Application
    {
    }
}
