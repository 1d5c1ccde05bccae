using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for Config.xaml
    /// </summary>
    public partial class Config : UserControl
    {
        public Config()
        {
            // Loads Config.xaml; named elements are unavailable before this call returns.
            InitializeComponent();
        }
    }
}
