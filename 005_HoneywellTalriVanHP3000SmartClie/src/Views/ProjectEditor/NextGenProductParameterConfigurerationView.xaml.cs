using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views.ProjectEditor
{
    /// <summary>
    /// Interaction logic for NextGenProductParameterConfigurerationView.xaml
    /// </summary>
    public partial class NextGenProductParameterConfigurerationView : MetroWindow
    {
        public NextGenProductParameterConfigurerationView()
        {
            InitializeComponent();
        }
    }
}
