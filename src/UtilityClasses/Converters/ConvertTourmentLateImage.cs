using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// A tournament's late-registration flag → whether its flag shows (registered; no template binds it).
    /// </summary>
    public class ConvertTourmentLateImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
