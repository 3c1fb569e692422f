using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// Shows a number in short form ("1.5K", "2M") through ModCommon.ToKMB.
    /// </summary>
    public class BigNumberToKMBConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return ModCommon.ToKMB(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BigNumberToKMBConverter " + ex.Message);
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
