/*
 * Code-behind for a WPF user control; its constructor builds the layout declared in the matching
 * XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
	/// <summary>
	/// Interaction logic for OEM.xaml
	/// </summary>
	public partial class OEM : UserControl
	{
		public OEM()
		{
			this.InitializeComponent();
		}

		private void ButtonClick(object sender, RoutedEventArgs e)
		{ 
			
		}
	}
}
