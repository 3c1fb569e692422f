using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// A start time in UTC ("yyyy-MM-ddTHH:mm:ssZ") → the device's local date and time.
    /// </summary>
    public class UTCDateTimeToDeviceDateTimeConverterClubMTT : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                    return string.Empty;
                DateTime utc = value is DateTime d ? d : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                return DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime().ToString("dd MMM HH:mm", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UTCDateTimeToDeviceDateTimeConverterClubMTT " + ex.Message);
                return value?.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
