using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for ParameterTypeDetailsView.xaml
    /// </summary>
    public partial class ParameterTypeDetailsView : MetroWindow
    {
        public ParameterTypeDetailsView()
        {
            InitializeComponent();
        }
    }
}
