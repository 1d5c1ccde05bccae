using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for NGProductImportView.xaml
    /// </summary>
    public partial class NGProductImportView : MetroWindow
    {
        public NGProductImportView()
        {
            InitializeComponent();
        }
    }
}
