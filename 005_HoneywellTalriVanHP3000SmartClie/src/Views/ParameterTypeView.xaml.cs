using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
	/// <summary>
	/// Interaction logic for ParameterTypeView.xaml
	/// </summary>
	public partial class ParameterTypeView : UserControl
	{

		public ParameterTypeView()
		{
			// Loads the XAML layout; any code using named elements must follow this call.
			this.InitializeComponent();
		}

	}
}
