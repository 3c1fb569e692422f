/*
 * One-way value converters that turn raw strings and numbers from table and tournament rows into
 * colours, images, shortened numbers and local times for lobby bindings. Every ConvertBack throws,
 * so these converters only work in one-way bindings. Input a converter cannot use falls back to
 * white, to no image, to the text as it came, or to the default badge.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// A table's or tournament's ColorCode ("#RRGGBB") as its name colour; white when empty.
    /// </summary>
    public class GameLobbyColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string code = value as string;
                // Null, a non-string value, or an empty string gives white.
                return string.IsNullOrEmpty(code) ? Color.White : Color.FromHex(code);
            }
            catch (Exception ex)
            {
                // Any exception thrown while converting is logged and also gives white.
                ModCommon.TraceLog("Error GameLobbyColorConverter " + ex.Message);
                return Color.White;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// A VIP level as its star image.
    /// </summary>
    public class VIPStarImgConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Example: level 3 loads Star3.png. A null value becomes the empty string, which gives
            // Star.png.
            return ImageSource.FromFile("Star" + System.Convert.ToString(value, CultureInfo.InvariantCulture) + ".png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// An image name as its image.
    /// </summary>
    public class ConverterDict2Img : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string name = value as string;
            // An empty name or a non-string value gives no image.
            return string.IsNullOrEmpty(name) ? null : ImageSource.FromFile(name);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// A GameID as the game-type badge (the same names the active-tables list uses).
    /// </summary>
    public class GameIDToGameTypeIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (System.Convert.ToString(value, CultureInfo.InvariantCulture))
            {
                // Several GameIDs share one badge, and any ID not listed here, null included,
                // shows the NLH badge.
                case "2": case "14": case "10": case "11": case "6": return ImageSource.FromFile("PLO4");
                case "3": return ImageSource.FromFile("HILO");
                case "18": case "19": return ImageSource.FromFile("PLO5");
                case "23": case "24": return ImageSource.FromFile("PLO6");
                case "25": case "26": return ImageSource.FromFile("PLO7");
                default: return ImageSource.FromFile("NLH");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// A number, or numbers joined by '/', shortened with K, M and B (1500 → 1.5K).
    /// </summary>
    public class BigNumberToKMBConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            // Each '/'-separated part is shortened on its own. Example: "500/1500" becomes
            // ToKMB(500) + "/" + ToKMB(1500), and a part that is not a number is kept unchanged.
            return string.Join("/", text.Split('/').Select(Shorten));
        }

        private static string Shorten(string part)
        {
            double number;
            // NumberStyles.Any with the invariant culture also accepts a thousands comma, so
            // "1,500" reads as 1500.
            if (!double.TryParse(part, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
            {
                return part;
            }
            return ModCommon.ToKMB(number);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// A UTC date and time from the server as the device's local date and time.
    /// </summary>
    public class UTCDateTimeToDeviceDateTimeConverterClubMTT : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime utc;
            string text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            // AssumeUniversal reads a time with no zone as UTC, and AdjustToUniversal keeps the
            // result in UTC, so ToLocalTime shifts it exactly once. For example, 18:00 shows as
            // 20:00 on a device at UTC+2. Unparsable text is shown as it came.
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out utc))
            {
                // Month abbreviations come from the invariant culture, so they read the same on
                // every device.
                return utc.ToLocalTime().ToString("dd MMM HH:mm", CultureInfo.InvariantCulture);
            }
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// A tournament status as its status image.
    /// </summary>
    public class TournamentsStatusConverterTournament : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string status = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            // Spaces are removed, so "Late Registration" loads StatusLateRegistration, and an
            // empty status shows no image.
            return string.IsNullOrEmpty(status) ? null : ImageSource.FromFile("Status" + status.Replace(" ", ""));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }
}
