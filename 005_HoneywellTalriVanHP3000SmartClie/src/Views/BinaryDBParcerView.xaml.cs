/*
 * Backs a WPF user control whose visual tree is defined in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for BinaryDBParcerView.xaml
    /// </summary>
    public partial class BinaryDBParcerView : UserControl
    {
        public BinaryDBParcerView()
        {
            // Named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
