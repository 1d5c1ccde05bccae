using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for OEMDetailsView.xaml
    /// </summary>
    public partial class OEMDetailsView : MetroWindow
    {
        public OEMDetailsView()
        {
            InitializeComponent();
        }
    }
}
