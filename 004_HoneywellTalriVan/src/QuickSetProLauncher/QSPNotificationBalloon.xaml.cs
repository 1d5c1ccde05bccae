/*
 * Message cuts one string in two and a small tag parser turns each half into WPF inlines; AppName
 * and QSPAppName pass straight to their text blocks.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Honeywell.TalriVan.QuickSetProLauncher
{
    /// <summary>
    /// The tray balloon. Message marks bold text with &lt;B&gt;…&lt;/B&gt; and line breaks with
    /// &lt;LineBreak/&gt;; the part after the first blank line is the PC app update text, shown
    /// by PCAppUpdateMessageVisibility.
    /// </summary>
    public partial class QSPNotificationBalloon : UserControl
    {
        private const string Paragraph = "<LineBreak/><LineBreak/>";

        public QSPNotificationBalloon()
        {
            InitializeComponent();
        }

        public string AppName
        {
            get { return AppNameText.Text; }
            set { AppNameText.Text = value; }
        }

        public string QSPAppName
        {
            get { return QSPAppNameText.Text; }
            set { QSPAppNameText.Text = value; }
        }

        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                // Count 2 keeps later blank lines in the update part:
                // "A<LineBreak/><LineBreak/>B<LineBreak/><LineBreak/>C" gives "A" and
                // "B<LineBreak/><LineBreak/>C"; null is treated as empty.
                string[] parts = (value ?? string.Empty).Split(new[] { Paragraph }, 2, System.StringSplitOptions.None);
                _SetMarkup(MessageText, parts[0]);
                // With no marker UpdateText is cleared, so earlier update text does not stay.
                _SetMarkup(UpdateText, parts.Length > 1 ? parts[1] : string.Empty);
            }
        }

        public Visibility PCAppUpdateMessageVisibility
        {
            get { return UpdateText.Visibility; }
            set { UpdateText.Visibility = value; }
        }

        private static void _SetMarkup(TextBlock textBlock, string markup)
        {
            textBlock.Inlines.Clear();
            bool bold = false;
            // The capture group makes Regex.Split keep each tag as a part between text runs;
            // adjacent tags yield empty parts, which are skipped.
            foreach (string part in Regex.Split(markup, "(<B>|</B>|<LineBreak/>)"))
            {
                // Bold is a flag, not a depth: one </B> ends it however many <B> came before; any
                // other text, unknown tags included, is shown literally.
                if (part == "<B>" || part == "</B>")
                    bold = part == "<B>";
                else if (part == "<LineBreak/>")
                    textBlock.Inlines.Add(new LineBreak());
                else if (part.Length > 0)
                    textBlock.Inlines.Add(bold ? (Inline)new Bold(new Run(part)) : new Run(part));
            }
        }
    }
}
