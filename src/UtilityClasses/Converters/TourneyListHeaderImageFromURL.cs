using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// A tournament card's header image URL → its image (the default header when there is none).
    /// </summary>
    public class TourneyListHeaderImageFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string url = value as string;
            return string.IsNullOrWhiteSpace(url) ? ImageSource.FromFile("TourneyHeaderDefault.png") : ImageSource.FromUri(new Uri(url));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
