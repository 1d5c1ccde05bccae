/*
 * Holds a single string as a dependency property on a Freezable; CreateInstanceCore returns a new
 * ValueHolder, which Freezable uses when it clones the object.
 */
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.Extensions
{
    /// <summary>
    /// This is virtually hack to use DynamicResource in Tries property.
    /// </summary>
    public class ValueHolder : Freezable
    {
        public static readonly DependencyProperty ValueProperty =
           DependencyProperty.Register("Value", typeof(string), typeof(ValueHolder));

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new ValueHolder();
        }
    }
}
