using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
	/// <summary>
	/// Interaction logic for ProductView.xaml
	/// </summary>
	public partial class ProductView : UserControl
	{
		public ProductView()
		{
			// Builds the view from XAML; named elements exist only after this.
			this.InitializeComponent();
		}
	}
}
