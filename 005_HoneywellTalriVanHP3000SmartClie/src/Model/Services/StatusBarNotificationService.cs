using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    /// <summary>
    /// Relay: SendNotification raises NotificationReceived synchronously on the caller's thread
    /// with the same message, location and progress flag.
    /// </summary>
    public class StatusBarNotificationService : IStatusBarNotificationService
    {
        /// <summary>
        /// Received notification from viewmodel
        /// </summary>
        /// <param name="message">Message to be displayed</param>
        /// <param name="location">Location number</param>
        /// <param name="isProgressIndicatorNeeded">Is progress indicator needed</param>
        public void SendNotification(string message, int location, bool isProgressIndicatorNeeded)
        {
            NotificationReceived(message, location, isProgressIndicatorNeeded);
        }

        /// <summary>
        /// Action to notification
        /// </summary>
        public event Action<string, int, bool> NotificationReceived;
    }
}
