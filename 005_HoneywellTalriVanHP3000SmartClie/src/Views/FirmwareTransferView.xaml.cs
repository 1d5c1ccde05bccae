/*
 * Metro window code-behind whose constructor only loads the layout defined in XAML.
 */
using MahApps.Metro.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    public partial class FirmwareTransferView : MetroWindow
    {
        public FirmwareTransferView()
        {
            InitializeComponent();
        }
    }
}
