/*
 * Metro window whose closing handler cancels the close and hides the window instead, keeping the
 * same instance available.
 */
using MahApps.Metro.Controls;
using System.ComponentModel;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    public partial class ManualFileTransferView : MetroWindow
    {
        public ManualFileTransferView()
        {
            InitializeComponent();
        }
    
        private void ManualFileTransferView_OnClosing(object sender, CancelEventArgs e)
        {
            // Without the cancel, the window would be closed, and a closed WPF window cannot be
            // shown again.
            e.Cancel = true;
            Hide();
        }
    }
}
