using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
	/// <summary>
	/// Interaction logic for ParameterLevelSettingsView.xaml
	/// </summary>
	public partial class ParameterLevelSettingsView : UserControl
	{
		public ParameterLevelSettingsView()
		{
			// Builds the view from its XAML; named elements are assigned during this call, not
			// before.
			this.InitializeComponent();
		}
	}
}
