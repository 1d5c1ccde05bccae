/*
 * Backs a WPF user control whose layout and bindings live in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for GroupView.xaml
    /// </summary>
    public partial class GroupView : UserControl
    {
        public GroupView()
        {
            // Builds the markup's element tree.
            InitializeComponent();
        }
    }
}
