// Plain stand-in for MahApps.Metro's MetroWindow (the library is not served here): a WPF Window
// whose border takes the accent colour and which lays its Flyouts over its content.
using System;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty FlyoutsProperty = DependencyProperty.Register(
            "Flyouts", typeof(FlyoutsControl), typeof(MetroWindow), new PropertyMetadata(null));

        public MetroWindow()
        {
            // The accent dictionary that ThemeManager.ChangeAppStyle merges into the application.
            SetResourceReference(BorderBrushProperty, "AccentColorBrush");
            BorderThickness = new Thickness(1);
        }

        public FlyoutsControl Flyouts
        {
            get { return (FlyoutsControl)GetValue(FlyoutsProperty); }
            set { SetValue(FlyoutsProperty, value); }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Once the XAML has set content and flyouts, both share one grid, the flyouts on top.
            if (Flyouts == null) return;
            var content = Content as UIElement;
            Content = null;
            var host = new Grid();
            if (content != null) host.Children.Add(content);
            host.Children.Add(Flyouts);
            Content = host;
        }
    }
}
