/*
 * Backs a WPF user control whose element tree is created from paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for MemoryMapOffsetView.xaml
    /// </summary>
    public partial class MemoryMapOffsetView : UserControl
    {
        public MemoryMapOffsetView()
        {
            // Until this call, named element fields are null.
            InitializeComponent();
        }
    }
}
