/*
 * Runs an attached ICommand when a Window raises ContentRendered, which WPF raises after the
 * window's content is first rendered. Targets that are not a Window store the value but get no
 * handler.
 */
using System.Windows;
using System.Windows.Input;

namespace Honeywell.TalriVan.HP3000SmartClient.Behaviours
{
    public class WindowLoadedBehaviour
    {
        /// <summary>
        /// The metadata holds only the change callback, so the property's default value is null.
        /// </summary>
        public static readonly DependencyProperty LoadedProperty =
            DependencyProperty.RegisterAttached("Loaded", typeof(ICommand), typeof(WindowLoadedBehaviour), 
                new UIPropertyMetadata(new PropertyChangedCallback(LoadedChanged)));

        public static ICommand GetLoaded(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(LoadedProperty);
        }

        public static void SetLoaded(DependencyObject obj, ICommand value)
        {
            obj.SetValue(LoadedProperty, value);
        }

        private static void LoadedChanged(
            DependencyObject target,
            DependencyPropertyChangedEventArgs e)
        {
            Window window = target as Window;

            if (window != null)
            {
                if (e.NewValue != null)
                {
                    // Removing before adding keeps a single handler when one command replaces
                    // another, and clearing the value removes the handler.
                    window.ContentRendered -= window_ContentRendered;
                    window.ContentRendered += window_ContentRendered;
                }
                else
                {
                    window.ContentRendered -= window_ContentRendered;

                }
            }
        }
        private static void window_ContentRendered(object sender, System.EventArgs e)
        {
            // Looks the command up on each event and passes null as the parameter. If the property
            // has been cleared, nothing runs.
            ICommand command = GetLoaded(sender as Window);

            if (command != null)
            {
                command.Execute(null);
            }
        }
        private static void window_Loaded(object sender, RoutedEventArgs e)
        {
            ICommand command = GetLoaded(sender as Window);

            if (command != null)
            {
                command.Execute(null);
            }
        }
    }
}
