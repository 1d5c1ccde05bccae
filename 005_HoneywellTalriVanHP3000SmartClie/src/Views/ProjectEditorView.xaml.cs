/*
 * Code-behind for a WPF user control; its constructor only runs InitializeComponent, which builds
 * the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{

	/// <summary>
	/// Interaction logic for ProjectEditorView.xaml
	/// </summary>
	public partial class ProjectEditorView : UserControl
	{
		#region Constructor

		public ProjectEditorView()
		{
			this.InitializeComponent();
		}

		#endregion Constructor
		    
	}
}
