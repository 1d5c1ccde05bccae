using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for TypeOptionDetailsView.xaml
    /// </summary>
    public partial class TypeOptionDetailsView : MetroWindow
    {
        public TypeOptionDetailsView()
        {
            InitializeComponent();
        }
    }
}
