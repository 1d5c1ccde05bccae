using System;
using System.Globalization;
using System.Windows.Data;
using QuickSetProSC.Resources;

namespace Honeywell.TalriVan.HP3000SmartClient.Formatter
{
    /// <summary>
    /// Turns a key of the Localization resources into its text in the selected language. The key is
    /// the converter parameter if one is given (the bound value then only triggers a refresh, e.g.
    /// SelectedLanguage), else the bound value. A text that is no key is shown as it is.
    /// </summary>
    public class LocalizedTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string key = (parameter ?? value) as string;
            if (string.IsNullOrEmpty(key))
                return key;
            return Localization.ResourceManager.GetString(key, Localization.Culture) ?? key;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
