using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
	/// <summary>
	/// Interaction logic for OptionView.xaml
	/// </summary>
	public partial class OptionView : UserControl
	{
		public OptionView()
		{
			// Loads the XAML layout; named elements stay null until this returns, so later code
			// goes after it.
			this.InitializeComponent();
		}
	}
}
