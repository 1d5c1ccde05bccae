/*
 * Code-behind for the window that App opens when started with /admin. It creates a MainViewModel,
 * makes it the DataContext, gives it this window, closes the splash once loaded, and ends the
 * whole application when closed.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using MahApps.Metro.Controls;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using System.Windows.Threading;

namespace Honeywell.TalriVan.HP3000SmartClient
{
    public partial class MainWindow
    {
        #region Fields

        private MainViewModel mainViewModel;

        #endregion

        #region Constructors

        public MainWindow()
        {

            //Instantiate MainViewModel
            mainViewModel = new MainViewModel();

            //Set the window's DataContext
            DataContext = mainViewModel;

            //Assign the current view to the ViewModel's Window property
            mainViewModel.Window = this;

            InitializeComponent();
        }
        #endregion

        #region Closing

        private void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {

            // Closing this window ends the whole application, not just this window.
            Application.Current.Shutdown();
        }
        #endregion

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, so the splash stays visible until this window has loaded.
            mainViewModel.CloseSplash();
        }        
    }
}
