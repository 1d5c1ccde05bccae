/*
 * Backs a WPF user control; the constructor turns its XAML markup into live elements.
 */
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for MemoryMapConfigView.xaml
    /// </summary>
    public partial class MemoryMapConfigView : UserControl
    {
        public MemoryMapConfigView()
        {
            // Must precede any code that reads named elements.
            InitializeComponent();
        }
    }
}
