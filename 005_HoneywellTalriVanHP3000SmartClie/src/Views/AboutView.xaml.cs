/*
 * Metro window code-behind; the constructor only loads the XAML-defined layout.
 */
using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    public partial class AboutView : MetroWindow
    {
        public AboutView()
        {
            InitializeComponent();
        }
    }
}
