// Plain stand-in for the Hardcodet.NotifyIcon.Wpf tray icon library, which is not served here.
// It has only the members the QuickSetPro launcher uses: the tray icon itself is a Windows Forms
// NotifyIcon, and a custom balloon is a WPF popup at the bottom right of the work area.
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

[assembly: XmlnsDefinition("http://www.hardcodet.net/taskbar", "Hardcodet.Wpf.TaskbarNotification")]

namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : FrameworkElement
    {
        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register("IconSource", typeof(ImageSource), typeof(TaskbarIcon),
            new PropertyMetadata(null, (d, e) => ((TaskbarIcon)d)._notifyIcon.Icon = e.NewValue == null ? null :
                new Icon(Application.GetResourceStream(new Uri(e.NewValue.ToString())).Stream)));

        public static readonly DependencyProperty ToolTipTextProperty = DependencyProperty.Register("ToolTipText", typeof(string), typeof(TaskbarIcon),
            new PropertyMetadata(null, (d, e) => ((TaskbarIcon)d)._notifyIcon.Text = (string)e.NewValue));

        public static readonly DependencyProperty LeftClickCommandProperty = DependencyProperty.Register("LeftClickCommand", typeof(ICommand), typeof(TaskbarIcon));

        private readonly System.Windows.Forms.NotifyIcon _notifyIcon = new System.Windows.Forms.NotifyIcon { Visible = true };
        private Popup _balloon;

        public TaskbarIcon()
        {
            _notifyIcon.MouseClick += (s, e) =>
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left && LeftClickCommand != null && LeftClickCommand.CanExecute(null))
                    LeftClickCommand.Execute(null);
            };
            Dispatcher.ShutdownStarted += (s, e) => _notifyIcon.Dispose();
        }

        public ImageSource IconSource
        {
            get { return (ImageSource)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        public ICommand LeftClickCommand
        {
            get { return (ICommand)GetValue(LeftClickCommandProperty); }
            set { SetValue(LeftClickCommandProperty, value); }
        }

        /// <summary>Shows the element in a popup above the tray, replacing any balloon still open, and closes it after the timeout (ms).</summary>
        public void ShowCustomBalloon(UIElement balloon, PopupAnimation animation, int? timeout)
        {
            if (_balloon != null)
                _balloon.IsOpen = false;
            var element = balloon as FrameworkElement;
            if (element != null && element.DataContext == null)
                element.DataContext = DataContext;
            _balloon = new Popup { Child = balloon, PopupAnimation = animation, AllowsTransparency = true, Placement = PlacementMode.AbsolutePoint,
                HorizontalOffset = SystemParameters.WorkArea.Right, VerticalOffset = SystemParameters.WorkArea.Bottom };
            _balloon.Opened += (s, e) =>
            {
                var popup = (Popup)s;
                popup.HorizontalOffset -= popup.Child.RenderSize.Width;
                popup.VerticalOffset -= popup.Child.RenderSize.Height;
            };
            _balloon.IsOpen = true;
            if (timeout.HasValue)
            {
                var popupToClose = _balloon;
                var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(Math.Max(500, timeout.Value)) };
                timer.Tick += (s, e) => { timer.Stop(); popupToClose.IsOpen = false; };
                timer.Start();
            }
        }
    }
}
