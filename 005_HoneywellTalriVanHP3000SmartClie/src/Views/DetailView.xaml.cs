/*
 * Backs a WPF user control whose appearance is declared in paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for DetailView.xaml
    /// </summary>
    public partial class DetailView : UserControl
    {
        public DetailView()
        {
            // Creates the elements that markup describes.
            InitializeComponent();
        }
    }
}
