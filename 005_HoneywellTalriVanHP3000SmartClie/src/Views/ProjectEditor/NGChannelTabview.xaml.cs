/*
 * Code-behind for a WPF user control whose constructor creates the visual elements declared in its
 * XAML file through InitializeComponent.
 */
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views.ProjectEditor
{
    /// <summary>
    /// Interaction logic for NGChannelTabview.xaml
    /// </summary>
    public partial class NGChannelTabview : UserControl
    {
        public NGChannelTabview()
        {
            InitializeComponent();
        }
        
    }
}
