/*
 * Shows MahApps Metro message dialogs by running the window's ShowMyMessageBox on the application
 * dispatcher, and returns the user's choice synchronously. Two entry points take localization
 * resource ids and resolve them to header and message text before delegating.
 * ShowLocalizedMessageAsync hands off to the single-button ShowMessageAsync. ShowYesNoMessageAsync
 * hands off to ShowYesNoMessageVAsync, which labels its buttons with localized yes and no text and
 * reduces the result to a bool.
 */
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Honeywell.TalriVan.HP3000SmartClient.Common;

namespace Honeywell.TalriVan.HP3000SmartClient.Utilities
{
    public class MessageBoxHelper
    {
        public static MessageDialogResult ShowMessageAsync(MetroWindow window, string header, string message)
        {
            // The lambda captures this local, so the value assigned inside the dispatched delegate
            // is visible here once Invoke returns.
            MessageDialogResult result = MessageDialogResult.Negative;

            MetroDialogSettings mySettings = new MetroDialogSettings { ColorScheme = MetroDialogColorScheme.Accented };
            // The dialog runs on the UI dispatcher and Invoke blocks until it is done; on the UI
            // thread itself Invoke runs it directly.
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                // The Affirmative style shows a single button, so a yes/no choice is not offered
                // here.
                result = window.ShowMyMessageBox(header,
                      message,
                      MessageDialogStyle.Affirmative,
                      mySettings);
            }));

            return result;


        }

        /// <summary>
        /// Both resource ids are resolved through LocalizationHelper, and the resulting text is
        /// passed on unchanged.
        /// </summary>
        public static MessageDialogResult ShowLocalizedMessageAsync(MetroWindow window,string headerResourceId, string messaeResourceId)
        {
            string header = LocalizationHelper.GetLocalizedString(headerResourceId);
            string message = LocalizationHelper.GetLocalizedString(messaeResourceId);

            return ShowMessageAsync(window,header,message);
        }



        public static bool ShowYesNoMessageAsync(MetroWindow window, string headerResourceId, string messaeResourceId)
        {
            string header = LocalizationHelper.GetLocalizedString(headerResourceId);
            string message = LocalizationHelper.GetLocalizedString(messaeResourceId);

            return ShowYesNoMessageVAsync(window, header, message);


        }

        internal static bool ShowYesNoMessageVAsync(MetroWindow window, string title,string message)
        {
            // The button labels come from the S_YES and S_NO resources, so they follow the current
            // localization.
            string yes = LocalizationHelper.GetLocalizedString("S_YES");
            string no = LocalizationHelper.GetLocalizedString("S_NO");

            var mySettings = new MetroDialogSettings
            {
                AffirmativeButtonText = yes,
                NegativeButtonText = no,
                ColorScheme = MetroDialogColorScheme.Accented
            };

            MessageDialogResult result = MessageDialogResult.Negative;

            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                result = window.ShowMyMessageBox(title, message,
                    MessageDialogStyle.AffirmativeAndNegative, mySettings);
            }));

            // Only Affirmative counts as yes; Negative or any other result returns false.
            if (result == MessageDialogResult.Affirmative)
                return true;

            return false;
        }

    }


}
