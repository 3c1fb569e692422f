using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// A report row's start time on the device: "Date" gives the day only, anything else the day
    /// and the time.
    /// </summary>
    public class ReportDateAndTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                DateTime date = System.Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                return Convert(date, parameter as string);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ReportDateAndTimeConverter " + ex.Message);
                return value;
            }
        }

        private static string Convert(DateTime date, string format)
        {
            return format == "Date" ? date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : date.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A report row's balance colour: green for a win, red for a loss, white for even.
    /// </summary>
    public class ReportChipsColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double balance = value == null ? 0 : System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return balance > 0 ? Color.FromHex("#2ECC71") : balance < 0 ? Color.FromHex("#A71D22") : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
