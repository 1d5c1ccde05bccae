using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for ParameterConfigurationView.xaml
    /// </summary>
    public partial class ParameterConfigurationView : MetroWindow
    {
        public ParameterConfigurationView()
        {
            InitializeComponent();
        }
    }
}
