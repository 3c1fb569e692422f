using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// A tournament's rebuy or add-on count → whether its flag shows (a count above zero).
    /// </summary>
    public class ConvertTourmentRImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return value != null && System.Convert.ToDouble(value, CultureInfo.InvariantCulture) > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
