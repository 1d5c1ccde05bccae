namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    using Honeywell.TalriVan.HP3000SmartClient.Views;

    public partial class HomeViewModel
    {
        /// <summary>
        /// Shows which project folders differ between the PC and the device, modally over the main
        /// window.
        /// </summary>
        private void GoToProjectFileTransfer()
        {
            ProjectFileTransferView projectFileTransferView = new ProjectFileTransferView();
            ProjectFileTransferViewModel projectFileTransferViewModel = new ProjectFileTransferViewModel(MainViewModel, projectFileTransferView);
            projectFileTransferView.DataContext = projectFileTransferViewModel;
            projectFileTransferView.Owner = MainViewModel.Window;
            projectFileTransferView.ShowDialog();
        }
    }
}
