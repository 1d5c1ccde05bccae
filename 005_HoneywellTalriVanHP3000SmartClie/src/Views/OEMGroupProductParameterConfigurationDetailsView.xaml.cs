using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for OEMGroupProductParameterConfigurationDetailsView.xaml
    /// </summary>
    public partial class OEMGroupProductParameterConfigurationDetailsView : MetroWindow
    {
        public OEMGroupProductParameterConfigurationDetailsView()
        {
            InitializeComponent();
        }
    }
}
