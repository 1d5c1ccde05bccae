/*
 * Backs a WPF user control whose content is declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    /// <summary>
    /// Interaction logic for MessageView.xaml
    /// </summary>
    public partial class MessageView : UserControl
    {
        public MessageView()
        {
            // Instantiates the markup's elements and event hookups.
            InitializeComponent();
        }
    }
}
