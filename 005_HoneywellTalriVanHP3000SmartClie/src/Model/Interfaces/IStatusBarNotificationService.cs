/*
 * Declares a status bar message channel whose send method and event use the same string, int and
 * bool arguments.
 */
using System.Windows;
namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    public interface IStatusBarNotificationService
    {
        void SendNotification(string message, int location, bool isProgressIndicatorNeeded);
        event System.Action<string, int, bool> NotificationReceived;
    }
}
