using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for ProjectFileTransferView.xaml
    /// </summary>
    public partial class ProjectFileTransferView : MetroWindow
    {
        public ProjectFileTransferView()
        {
            InitializeComponent();
        }
    }
}
