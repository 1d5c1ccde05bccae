/*
 * Metro window code-behind whose constructor only builds the window from its XAML.
 */
using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    public partial class MenuDetailsView : MetroWindow
    {
        public MenuDetailsView()
        {
            InitializeComponent();
        }
    }
}
