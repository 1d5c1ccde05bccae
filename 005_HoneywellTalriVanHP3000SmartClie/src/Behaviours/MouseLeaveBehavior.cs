/*
 * Runs a view-model command when the mouse leaves an element. The command is set from XAML as an
 * attached property that holds an ICommand.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Honeywell.TalriVan.HP3000SmartClient.Behaviours
{
    public class MouseLeaveBehavior
    {
        /// <summary>
        /// Defaults to null, and the change callback adds the handler. Targets that are not a
        /// UIElement keep the value but never get a handler.
        /// </summary>
        public static readonly DependencyProperty MouseLeaveProperty =
            DependencyProperty.RegisterAttached("MouseLeave", typeof(ICommand), typeof(MouseLeaveBehavior),
                new PropertyMetadata(null, new PropertyChangedCallback(MouseLeaveChanged)));

        public static ICommand GetMouseLeave(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(MouseLeaveProperty);
        }

        public static void SetMouseLeave(DependencyObject obj, ICommand value)
        {
            obj.SetValue(MouseLeaveProperty, value);
        }

        /// <summary>
        /// Any change of the value, clearing included, leaves one handler subscribed.
        /// </summary>
        private static void MouseLeaveChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UIElement uiElement = obj as UIElement;
            if (uiElement != null)
            {
                // Removing before adding stops repeated value changes from stacking duplicate
                // handlers that would run the command more than once.
                uiElement.MouseLeave -= new MouseEventHandler(uiElement_MouseLeave);
                uiElement.MouseLeave += new MouseEventHandler(uiElement_MouseLeave);
            }
        }

        static void uiElement_MouseLeave(object sender, MouseEventArgs e)
        {
            UIElement uiElement = sender as UIElement;
            if (uiElement != null)
            {
                // Reads the command when the event fires, so the latest value is the one used, and
                // the element itself is passed as the command parameter.
                ICommand showPropertyCommand = GetMouseLeave(uiElement);
                if (showPropertyCommand != null)
                    showPropertyCommand.Execute(uiElement);
            }
        }
    }
}
