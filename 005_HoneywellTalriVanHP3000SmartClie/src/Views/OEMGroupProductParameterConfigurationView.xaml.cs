/*
 * Code-behind for a WPF user control; the constructor's InitializeComponent call creates the
 * elements declared in the matching XAML markup.
 */
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
	/// <summary>
	/// Interaction logic for OEMGroupProductParameterConfigurationView.xaml
	/// </summary>
	public partial class OEMGroupProductParameterConfigurationView : UserControl
	{
		public OEMGroupProductParameterConfigurationView()
		{
			this.InitializeComponent();
		}
	}
}
