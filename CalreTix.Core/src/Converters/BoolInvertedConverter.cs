/*
 * Flips a bound boolean, turning true into false and false into true. Conversion back is not
 * supported, so it only suits one-way bindings.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.Converters
{
    public class BoolInvertedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing needs a real bool, so a null or non-bool value throws instead of giving a
            // default.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
