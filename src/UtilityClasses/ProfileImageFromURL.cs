using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// The player's avatar: an image source as it is, a URL or file name as its image, none as the default avatar.
    /// </summary>
    public class ProfileImageFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ImageSource source)
            {
                return source;
            }
            string text = value as string;
            if (string.IsNullOrEmpty(text))
            {
                return ImageSource.FromFile("User.png");
            }
            return text.Contains("://") ? ImageSource.FromUri(new Uri(text)) : ImageSource.FromFile(text);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
