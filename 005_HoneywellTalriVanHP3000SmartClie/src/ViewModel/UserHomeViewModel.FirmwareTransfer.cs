namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using Honeywell.TalriVan.HP3000SmartClient.Views;

    public partial class UserHomeViewModel
    {
        private ManualFileTransferView _manualFileTransferView;

        /// <summary>
        /// Opens the manual transfer of an update package to the device. The window hides instead
        /// of closing, so the one instance is shown again each time.
        /// </summary>
        private void GoToFirmWareFile()
        {
            if (_manualFileTransferView == null)
                _manualFileTransferView = new ManualFileTransferView();
            _manualFileTransferView.DataContext = new ManualFileTransferViewModel(this, _manualFileTransferView);
            _manualFileTransferView.Owner = Window;
            _manualFileTransferView.ShowDialog();
        }
    }
}
