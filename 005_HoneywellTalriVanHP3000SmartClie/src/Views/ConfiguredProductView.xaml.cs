/*
 * Backs a WPF user control; its constructor builds the layout described by its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for ConfiguredProductView.xaml
    /// </summary>
    public partial class ConfiguredProductView : UserControl
    {
        public ConfiguredProductView()
        {
            // Fields for named XAML elements are set here.
            InitializeComponent();
        }
    }
}
