/*
 * Code-behind for the end-user main window. It applies the OEM accent while keeping the current
 * base theme, registers itself in the application properties, and binds an EndUserMainViewModel.
 * On closing, it kills any running emulator process and then shuts the application down.
 */
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using MahApps.Metro;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
namespace Honeywell.TalriVan.HP3000SmartClient
{
    public partial class EndUserMain
    {
        #region Fields
        private ViewModel.MainViewModelBase mainViewModel;
        #endregion

        #region Constructors
        public EndUserMain()
        {

            var theme = ThemeManager.DetectAppStyle(Application.Current);
            var accent = ThemeManager.GetAccent(AppConstants.CurrentOEMInfromation.ThemeName);
            // theme.Item1 is the current base theme, so only the accent changes.
            ThemeManager.ChangeAppStyle(Application.Current, accent, theme.Item1);

            // Stored under "EndUserMainWindow" so other code can reach this window through the
            // application properties.
            Application.Current.Properties["EndUserMainWindow"] = this;
            //Instantiate MainViewModel
            mainViewModel = new ViewModel.EndUserMainViewModel();

            //Set the window's DataContext
            DataContext = mainViewModel;

            //Assign the current view to the ViewModel's Window property
            mainViewModel.Window = this;
            // DataContext and Window are set before InitializeComponent, so XAML bindings find the
            // view model when they are created.
            InitializeComponent();
        }

        #endregion

        #region Closing

        private void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            if (mainViewModel != null)
                if (mainViewModel._emulatorProcess != null)
                    if (mainViewModel._emulatorProcess.IsRunning())
                    {
                        mainViewModel._emulatorProcess.Kill();
                        // Waits until the emulator has exited so that it is gone before the
                        // application shuts down.
                        mainViewModel._emulatorProcess.WaitForExit();
                    }
            Application.Current.Shutdown();
        }
        #endregion
    }

    internal class Dummy
    {
    }
}
