using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using Honeywell.TalriVan.HP3000SmartClient.ViewModels;
using Honeywell.TalriVan.HP3000SmartClient.Business.Models;
using Honeywell.TalriVan.HP3000SmartClient.Helpercode;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
	/// <summary>
	/// Interaction logic for OEM.xaml
	/// </summary>
	public partial class OEM : UserControl
	{
		public OEM()
		{
			// Loads the XAML layout and connects its named elements, so any code using them must
			// come after.
			this.InitializeComponent();
		}

		private void ButtonClick(object sender, RoutedEventArgs e)
		{ 
			
		}
	}
}
