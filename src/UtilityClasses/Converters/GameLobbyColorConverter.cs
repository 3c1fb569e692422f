using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// A lobby row's ColorCode ("#RRGGBB") → its name's colour (white when there is none).
    /// </summary>
    public class GameLobbyColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string code = value as string;
                return string.IsNullOrWhiteSpace(code) ? Color.White : Color.FromHex(code);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyColorConverter " + ex.Message);
                return Color.White;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
