/*
 * Metro window code-behind; the constructor only runs InitializeComponent, which builds the window
 * from its XAML markup.
 */
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for MenuParserView.xaml
    /// </summary>
    public partial class MenuParserView : MetroWindow
    {
        public MenuParserView()
        {
            InitializeComponent();
        }
    }
}
