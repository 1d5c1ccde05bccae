using System.Windows.Input;

namespace Honeywell.TalriVan.HP3000SmartClient.Controls
{
    /// <summary>
    /// One button of a tab's action bar: its text, the key of the image resource, the command it
    /// runs and its tooltip.
    /// </summary>
    public class ActionItem
    {
        public string Text { get; set; }

        public string ImageSource { get; set; }

        public ICommand ClickCommand { get; set; }

        public string ToolTip { get; set; }
    }
}
