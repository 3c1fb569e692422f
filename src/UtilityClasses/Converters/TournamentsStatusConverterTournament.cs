using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// A tournament's status → its status image ("Late Registration" → "TourneyStatus_LateRegistration.png").
    /// </summary>
    public class TournamentsStatusConverterTournament : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string status = value as string;
            return string.IsNullOrWhiteSpace(status) ? null : ImageSource.FromFile("TourneyStatus_" + status.Replace(" ", "") + ".png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
