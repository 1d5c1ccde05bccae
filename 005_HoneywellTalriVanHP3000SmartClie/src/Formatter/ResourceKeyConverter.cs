using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Honeywell.TalriVan.HP3000SmartClient.Formatter
{
    /// <summary>
    /// Looks a resource key (an action item's image, "mybar_add") up in the application resources.
    /// </summary>
    public class ResourceKeyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : Application.Current.TryFindResource(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
