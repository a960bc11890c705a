/*
 * Turns a bound value into a bool: null gives false, and any other value's string form is tested
 * with the IsGreaterThanZero extension.
 */
using Zennebex.Cassa.Domain;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace pririto.Converters
{
    public class GreaterThenZeroConverter : IValueConverter
    {
        public object Convert(object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            if (value == null)
                return false;
            return value.ToString().IsGreaterThanZero();
        }

        public object ConvertBack(object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Going back, any non-null value becomes true and null becomes false.
            if (value != null)
                return true;
            else
                return false;
        }
    }
}
