using System.Linq;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel.ProjectEditor;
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

        // A pasted product keeps its category, so a double-click on it opens its dialog; copying
        // with no row selected keeps the earlier copy.
        [Fact]
        public void ConfiguredProductCopyKeepsTheCategoryAndNeedsASelection()
        {
            var list = new ConfiguredProductListViewModel(null);
            list.CopyCommand.Execute(null);
            list.Selected = new ConfiguredProductViewModel { Name = "CDW", ProductId = 7, ProductCategoryId = 3 };
            list.CopyCommand.Execute(null);
            list.Selected = null;
            list.CopyCommand.Execute(null);
            list.PasteCommand.Execute(null);

            var pasted = Assert.Single(list.ProductList);
            Assert.Equal("CDW", pasted.Name);
            Assert.Equal(3, pasted.ProductCategoryId);
        }

        // A message set after construction takes its place in the list, and its changes refresh it.
        [Fact]
        public void StatusBarMessageSetLaterIsListedAndFollowed()
        {
            var statusBar = new StatusBarViewModel(null);
            var message = new StatusBarMessage { Message = "Connected" };
            statusBar.MiddleStatusBarMessage = message;
            int refreshes = 0;
            statusBar.PropertyChanged += (sender, e) => { if (e.PropertyName == "StatusBarMessageList") refreshes++; };
            message.Message = "Rebooting";

            Assert.Same(message, statusBar.StatusBarMessageList[1]);
            Assert.Equal(1, refreshes);
        }
    }
}
