/*
 * Backs a WPF user control whose visual layout comes from its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for AdminHomeView.xaml
    /// </summary>
    public partial class AdminHomeView : UserControl
    {
        public AdminHomeView()
        {
            // Builds that markup's element tree; run before touching named elements.
            InitializeComponent();
        }
    }
}
