using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
	/// <summary>
	/// Interaction logic for UserHome.xaml
	/// </summary>
	public partial class UserHome : UserControl
	{
		public UserHome()
		{
			// Loads the XAML layout; named elements are null before this call.
			this.InitializeComponent();

		}

	}
}
