using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Xunit;

namespace QuickSetPro.Tests
{
    public class ViewModelTests
    {
        // Job 6: the firmware transfer tells the status bar "rebooting" (location 4) and
        // "connected" (location 3) through the main view model's notification service.
        [Fact]
        public void StatusBarNotificationSetsTheMessageOfItsLocation()
        {
            var viewModel = new MainViewModelBase();
            viewModel.StatusBarNotificationService.SendNotification("Rebooting", 4, false);
            viewModel.StatusBarNotificationService.SendNotification("Connected", 3, false);

            Assert.Equal("Rebooting", viewModel.FourthMessage);
            Assert.Equal("Connected", viewModel.ThirdMessage);
            Assert.Null(viewModel.FirstMessage);
            Assert.False(viewModel.IsProgressVisible);
        }

        // A notification that asks for the progress indicator shows it.
        [Fact]
        public void StatusBarNotificationWithProgressShowsTheProgress()
        {
            var viewModel = new MainViewModelBase();
            viewModel.StatusBarNotificationService.SendNotification("Transferring", 1, true);

            Assert.Equal("Transferring", viewModel.FirstMessage);
            Assert.True(viewModel.IsProgressVisible);
        }
    }
}
