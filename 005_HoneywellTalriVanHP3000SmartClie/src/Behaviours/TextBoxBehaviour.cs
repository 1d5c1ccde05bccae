/*
 * Runs a RelayCommand on every text change of a TextBox, attached from XAML. The handler is added
 * and removed as the property gains or loses a value.
 */
using GalaSoft.MvvmLight.Command;
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.TalriVan.HP3000SmartClient.Behaviours
{
    public class TextBoxBehaviour
    {
        /// <summary>
        /// Targets that are not a TextBox store the value but never get a handler.
        /// </summary>
        public static DependencyProperty TextChangedCommandProperty =
            DependencyProperty.RegisterAttached("TextChangedCommand", typeof(RelayCommand), typeof(TextBoxBehaviour),
                new FrameworkPropertyMetadata(null, new PropertyChangedCallback(TextChanged)));

        public static void SetTextChangedCommand(DependencyObject target, RelayCommand value)
        {
            target.SetValue(TextChangedCommandProperty, value);
        }

        public static RelayCommand GetTextChangedCommand(DependencyObject target)
        {
            return (RelayCommand)target.GetValue(TextChangedCommandProperty);
        }

        private static void TextChanged(
            DependencyObject target,
            DependencyPropertyChangedEventArgs e)
        {
            TextBox element = target as TextBox;

            if (element != null)
            {
                // Subscribes only when the value goes from null to a command and unsubscribes only
                // when it goes back to null, so swapping one command for another keeps exactly one
                // handler.
                if ((e.NewValue != null) && (e.OldValue == null))
                {
                    element.TextChanged += new TextChangedEventHandler(element_TextChanged);
                }
                else if ((e.NewValue == null) && (e.OldValue != null))
                {
                    element.TextChanged -= new TextChangedEventHandler(element_TextChanged);
                }
            }
        }

        private static void element_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Fetches the current command on each change. The handler exists only while the value
            // is non-null, and Execute always receives null as its parameter.
            UIElement element = (UIElement)sender;

            RelayCommand command = (RelayCommand)element.GetValue(TextChangedCommandProperty);
            command.Execute(null);
        }
    }
}
