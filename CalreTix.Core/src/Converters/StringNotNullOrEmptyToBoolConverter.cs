/*
 * Reports whether a bound value is a string with at least one non-whitespace character. Conversion
 * back is not supported.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.Converters
{
    public class StringNotNullOrEmptyToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string becomes null through the as cast and yields false. The
            // whitespace test alone already rejects empty strings, so both "" and "  " give false.
            return !string.IsNullOrEmpty(value as string) && !string.IsNullOrWhiteSpace(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
