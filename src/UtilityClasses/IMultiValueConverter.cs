/*
 * Converter contract that turns an array of values into one target-typed result, given a parameter
 * and culture.
 */
using System;
using System.Globalization;

namespace TelviVia.UtilityClasses
{
   public  interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
    }
}
