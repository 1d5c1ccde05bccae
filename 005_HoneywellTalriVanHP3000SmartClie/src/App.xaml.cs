/*
 * Keeps only one copy of the app running, sets the UI culture from the OEM settings, starts a
 * separate splash process and registers the chart license, then handles any exception the
 * dispatcher does not catch. The constructor takes a named mutex. When another instance already
 * holds it, the constructor shuts down and OnStartup then skips the normal startup. Unhandled
 * exceptions are logged to file. When the network check succeeds they are also saved as a database
 * row, and then they are shown in a modal ExceptionView whose text _GetException builds by
 * recursion.
 */
using GalaSoft.MvvmLight.Threading;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Honeywell.TalriVan.HP3000SmartClient.Utilities;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.Views;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using System.Globalization;
using WPFLocalizeExtension.Engine;
using System.IO;

namespace Honeywell.TalriVan.HP3000SmartClient
{
    public partial class App : Application
    {
        /// <summary>
        /// Kept in a field so the named mutex stays referenced, and owned by this process, for the
        /// life of the App.
        /// </summary>
        private readonly Mutex _mutex;
        static App()
        {
            // A static constructor runs before the instance constructor, so DispatcherHelper is
            // ready before any window or view model uses it.
            DispatcherHelper.Initialize();
        }
        /// <summary>
        /// True only when this process created the mutex; OnStartup reads it to decide whether to
        /// start at all.
        /// </summary>
        private bool createdNew;

        public App()
        {
            try
            {
                string AppCode = ConfigurationManager.AppSettings["AppCode"];
                string BuildType = ConfigurationManager.AppSettings["BuildType"];

                // The name includes BuildType and AppCode, so builds with different settings do
                // not block each other. For example, "Release" and "A1" give
                // "##||QuickSetProPCAppReleaseA1||##".
                string AppMutex = "##||" + "QuickSetProPCApp" + BuildType + AppCode + "||##";
                _mutex = new Mutex(true, AppMutex, out createdNew);
                //Close if Another instance of App Running
                if (!createdNew)
                {
                    // Shuts down a second instance from inside the constructor; the return skips
                    // the exception handler, culture and splash setup.
                    Application.Current.Shutdown(0);
                    return;
                }

                DispatcherUnhandledException += Dispatcher_UnhandledException;

                // Lanugage Setting
                LocalizeDictionary.Instance.Culture = CultureInfo.GetCultureInfo(AppConstants.CurrentOEMInfromation.DefaultLanguage);

                // An exception from starting the splash is swallowed, and it also skips
                // SciChartLicenseActivation, since both sit in this block.
                try
                {
                    ProcessStartInfo startinfo = new ProcessStartInfo();
                    startinfo.FileName = AppConstants.InstallPath + @"\SmartClientSplash.exe";
                    startinfo.Arguments = (" " + AppConstants.CurrentOEMInfromation.SplashScreenResourceId);
                    startinfo.UseShellExecute = true;
                    startinfo.CreateNoWindow = true;
                    Process spalsherProcess = Process.Start(startinfo);
                    // Kept under the key "Spalsher", so any code that reads it back must use this
                    // exact spelling.
                    Application.Current.Properties["Spalsher"] = spalsherProcess;
                    SciChartLicenseActivation();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                // Startup failures are only logged; the App still runs on.
                LogUtility.Logger.LogException(ex);
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // A second instance returns before base.OnStartup, so its StartupUri window never
            // opens.
            if (!createdNew) return;
            LogUtility.Logger.LogRaw("<Strong>Application Starting: OnStartup</Strong><br/>");
            // The admin/developer shell opens instead of the end-user window when started with /admin.
            if (Array.IndexOf(e.Args, "/admin") >= 0) StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
            base.OnStartup(e);
        }

        private void SciChartLicenseActivation()
        {
            Abt.Controls.SciChart.Visuals.SciChartSurface.SetRuntimeLicenseKey(@"<LicenseContract>
                  <Customer>Example Customer Ltd.</Customer>
                  <OrderId>ORDER-ID-PLACEHOLDER</OrderId>
                  <LicenseCount>1</LicenseCount>
                  <IsTrialLicense>false</IsTrialLicense>
                  <SupportExpires>12/15/2015 00:00:00</SupportExpires>
                  <ProductCode>SC-SRC</ProductCode>
                  <KeyCode>SCICHART-LICENSE-KEY-PLACEHOLDER</KeyCode>
                </LicenseContract>");
        }

        /// <summary>
        /// Logs first, then either shows a short notice for a wrapped NotImplementedException, or
        /// saves a database row when possible and shows the general error dialog.
        /// </summary>
        private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            if (LogUtility.Logger != null)
            {
                if (!Directory.Exists(AppConstants.AppDataLocation))
                {
                    Directory.CreateDirectory(AppConstants.AppDataLocation);
                }
                LogUtility.Logger.LogException(e.Exception);
            }

            // Only the inner exception is checked, so a NotImplementedException thrown directly
            // takes the general error path.
            if ((e.Exception.InnerException is NotImplementedException))
            {
                ShowException("Comming Soon...!!!", e.Exception);
                e.Handled = true;
            }
            else
            {
                try
                {
                    //Check Nechwork status
                    if (NetworkUtility.PingHoneywellNetwork())
                    {
                        // The row is written only when the network check succeeds; either way the
                        // dialog on the line after this block is still shown.
                        using (var iDb = new HP3000Entities())
                        {
                            var currentUser = Application.Current.Properties["CurrentUser"] as User;

                            ELMAH_Error error = new ELMAH_Error();
                            error.ErrorId = Guid.NewGuid();
                            error.TimeUtc = DateTime.UtcNow;
                            error.Application = AppConstants.UserFriendlyAppName;
                            error.Host = string.Empty;
                            error.Type = string.Empty;
                            error.StatusCode = 0;
                            error.Sequence = 0;
                            // Uses the inner exception's message and source when there is one,
                            // going down one level only.
                            if (e.Exception.InnerException != null)
                            {
                                error.Message = e.Exception.InnerException.Message;
                                error.Source = e.Exception.InnerException.Source;
                            }
                            else
                            {
                                error.Message = e.Exception.Message;
                                error.Source = e.Exception.Source;
                            }
                            if (currentUser != null)
                                error.User = currentUser.Id;
                            // Only the outer exception's stack trace is stored.
                            error.AllXml = e.Exception.StackTrace;
                            iDb.ELMAH_Error.Add(error);
                            iDb.SaveChanges();
                        }
                    }
                    ShowException("An unknown error has occurred, please contact the technical support", e.Exception);
                }
                catch (Exception)
                {
                    //DB Error
                    LogUtility.Logger.Log("An error occurred while logging to DB: " + e.Exception, LogFile.LogLevel.Error);
                    // If saving the row throws, the exception is still marked handled, but the
                    // error dialog is not shown.
                    e.Handled = true;
                    return;
                }

                // Marking it handled keeps the application running instead of letting WPF end the
                // process.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Appends each exception's text and then recurses into its InnerException until it reaches
        /// null. An outer A wrapping B gives newline, A text, newline, newline, B text, newline; a
        /// null input returns an empty string.
        /// </summary>
        private string _GetException(Exception ex)
        {
            string errorMsg = string.Empty;
            if (ex != null)
            {
                errorMsg += Environment.NewLine + ex.ToString() + Environment.NewLine + _GetException(ex.InnerException);
            }
            return errorMsg;
        }

        /// <summary>
        /// Builds the dialog and its view model, owned by the main window, and blocks in ShowDialog
        /// until the user closes it. Errors in showing it are logged, not rethrown.
        /// </summary>
        private void ShowException(string msg, Exception exception)
        {
            try
            {
                ExceptionView errorView = new ExceptionView();
                ExceptionViewModel errorViewModel = new ExceptionViewModel(errorView);
                errorViewModel.ErrorMessage = msg;
                errorViewModel.ErrorDescription = _GetException(exception);
                errorView.DataContext = errorViewModel;
                errorView.Owner = Application.Current.MainWindow;
                //Show Exceptions popup
                errorView.ShowDialog();
            }
            catch (Exception ex)
            {
                LogUtility.Logger.Log("An error occurred while showing error reporting window: " +
                        ex.ToString(), LogFile.LogLevel.Error);
            }

        }
    }
}
