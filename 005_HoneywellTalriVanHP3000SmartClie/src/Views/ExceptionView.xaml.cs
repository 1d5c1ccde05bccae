/*
 * Metro window whose closing handler cancels the close and hides the window instead.
 */
using MahApps.Metro.Controls;
using System.ComponentModel;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    public partial class ExceptionView : MetroWindow
    {
        public ExceptionView()
        {
            InitializeComponent();
        }

        private void ExceptionView_OnClosing(object sender, CancelEventArgs e)
        {
            // Cancelling keeps the instance reusable; a closed WPF window cannot be shown again.
            e.Cancel=true;
            Hide();
        }
    }
}
