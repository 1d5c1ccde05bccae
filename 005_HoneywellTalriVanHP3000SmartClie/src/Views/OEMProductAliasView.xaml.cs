using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
	/// <summary>
	/// Interaction logic for OEMProductAliasView.xaml
	/// </summary>
	public partial class OEMProductAliasView : UserControl
	{
		public OEMProductAliasView()
		{
			// Builds the view from XAML; named elements exist only after this.
			this.InitializeComponent();
		}
	}
}
