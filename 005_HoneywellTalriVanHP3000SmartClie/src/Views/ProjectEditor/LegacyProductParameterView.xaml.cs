using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views.ProjectEditor
{
    /// <summary>
    /// Interaction logic for LegacyProductParameterView.xaml
    /// </summary>
    public partial class LegacyProductParameterView : MetroWindow
    {
        public LegacyProductParameterView()
        {
            InitializeComponent();
        }
    }
}
