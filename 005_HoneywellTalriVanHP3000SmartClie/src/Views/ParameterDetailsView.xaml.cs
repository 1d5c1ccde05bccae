using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for ParameterDetailsView.xaml
    /// </summary>
    public partial class ParameterDetailsView : MetroWindow
    {
        public ParameterDetailsView()
        {
            InitializeComponent();
        }
    }
}
