using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// The table's sponsor logo URL as its image; nothing when the table has no sponsor.
    /// </summary>
    public class GameTableSPONSERLOGOFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string url = value as string;
            if (string.IsNullOrEmpty(url))
                return null;
            return url.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? ImageSource.FromUri(new Uri(url)) : ImageSource.FromFile(url);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// True as full opacity, false as dimmed.
    /// </summary>
    public class OpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && !b ? 0.5 : 1.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }
}
