/*
 * Metro window code-behind; its constructor only loads the XAML layout, with no other logic.
 */
using MahApps.Metro.Controls;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    public partial class MenuDBParserView : MetroWindow
    {
        public MenuDBParserView()
        {
            InitializeComponent();
        }
    }
}
