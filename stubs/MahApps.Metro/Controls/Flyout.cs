// Plain stand-in for MahApps.Metro's Flyout and FlyoutsControl (the library is not served here):
// a panel with a header, shown at one edge of its window while IsOpen is true.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    public enum Position
    {
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>Holds a window's flyouts, stacked over each other in one grid cell.</summary>
    public class FlyoutsControl : ItemsControl
    {
        public FlyoutsControl()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid)));
        }
    }

    public class Flyout : HeaderedContentControl
    {
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            "IsOpen", typeof(bool), typeof(Flyout),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((Flyout)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            "Position", typeof(Position), typeof(Flyout),
            new PropertyMetadata(Position.Left, (d, e) => ((Flyout)d).Dock((Position)e.NewValue)));

        public Flyout()
        {
            Visibility = Visibility.Collapsed;
            Dock(Position.Left);
            SetResourceReference(BackgroundProperty, SystemColors.WindowBrushKey);

            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            var header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            header.SetValue(DockPanel.DockProperty, System.Windows.Controls.Dock.Top);
            header.SetValue(TextElement.FontSizeProperty, 20.0);
            header.SetValue(MarginProperty, new Thickness(8));
            panel.AppendChild(header);
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            border.AppendChild(panel);
            Template = new ControlTemplate(typeof(Flyout)) { VisualTree = border };
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public Position Position
        {
            get { return (Position)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        private void Dock(Position position)
        {
            HorizontalAlignment = position == Position.Left ? HorizontalAlignment.Left
                : position == Position.Right ? HorizontalAlignment.Right : HorizontalAlignment.Stretch;
            VerticalAlignment = position == Position.Top ? VerticalAlignment.Top
                : position == Position.Bottom ? VerticalAlignment.Bottom : VerticalAlignment.Stretch;
        }
    }
}
