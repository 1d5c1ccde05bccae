/*
 * Metro window code-behind; the constructor only loads the layout declared in XAML.
 */
using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    public partial class LocalizationDataView : MetroWindow
    {
        public LocalizationDataView()
        {
            InitializeComponent();
        }
    }
}
