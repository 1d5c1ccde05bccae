using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for UploadFirmwareView.xaml
    /// </summary>
    public partial class UploadFirmwareView : MetroWindow
    {
        public UploadFirmwareView()
        {
            InitializeComponent();
        }
    }
}
