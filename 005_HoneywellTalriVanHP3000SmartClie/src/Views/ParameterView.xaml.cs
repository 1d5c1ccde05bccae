using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
	/// <summary>
	/// Interaction logic for ParameterView.xaml
	/// </summary>
	public partial class ParameterView : UserControl
	{
		public ParameterView()
		{
			// Loads the XAML layout; named elements are null before this call.
			this.InitializeComponent();
		}
	}
}
