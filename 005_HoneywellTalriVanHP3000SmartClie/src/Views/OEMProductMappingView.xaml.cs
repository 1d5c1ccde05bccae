using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for OEMProductMappingView.xaml
    /// </summary>
    public partial class OEMProductMappingView : MetroWindow
    {
        public OEMProductMappingView()
        {
            InitializeComponent();
        }
    }
}
