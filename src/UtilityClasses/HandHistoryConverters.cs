using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    #region Hand history (PlayerHandHistory) and replayer filter (SelectHandForVisualizer) converters
    /// <summary>
    /// A card number (0..51) as its image; an empty or non-numeric value as no image.
    /// </summary>
    public class CardConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int card) && card >= 0)
                return ImageSource.FromFile(ModCommon.GetDeckCard(card));
            // The table's own records keep image names already.
            return string.IsNullOrEmpty(text) ? null : ImageSource.FromFile(text);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// A number above zero as true.
    /// </summary>
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out double number) && number > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// A player line with an action is shown.
    /// </summary>
    public class ShowdownView : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToString(value) != "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// A stage number ("0".."4") as its name.
    /// </summary>
    public class HandHistoryGameStatus : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (System.Convert.ToString(value))
            {
                case "0": return "Pre-Flop";
                case "1": return "Flop";
                case "2": return "Turn";
                case "3": return "River";
                case "4": return "Result";
                default: return System.Convert.ToString(value);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// The card at the index given as parameter of a comma-separated board ("12,25,38") as its
    /// image; nothing when the value is not a list of cards or is shorter.
    /// </summary>
    public class HandHistoryFaceCards : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string[] cards = System.Convert.ToString(value).Split(',');
            int index = System.Convert.ToInt32(parameter);
            if (index < cards.Length && int.TryParse(cards[index], NumberStyles.Integer, CultureInfo.InvariantCulture, out int card))
                return ImageSource.FromFile(ModCommon.GetDeckCard(card));
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// A player's position: "D", "SB", "BB" as they are, a seat number as "Seat n".
    /// </summary>
    public class HandHistoryPlayerPosition : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string position = System.Convert.ToString(value);
            return int.TryParse(position, out int seat) ? "Seat " + seat : position;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// A player's action: the blinds' "SB"/"BB" as "Small Blind"/"Big Blind", others as they are.
    /// </summary>
    public class HandHistoryPlayerAction : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string action = System.Convert.ToString(value);
            return action == "SB" ? "Small Blind" : action == "BB" ? "Big Blind" : action;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// False for the stage given as parameter ("0" the pre-flop), true for the others.
    /// </summary>
    public class HandHistoryHidePreflop : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToString(value) != System.Convert.ToString(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// The hand's start ("yyyy-MM-dd HH:mm:ss", UTC) in local time.
    /// </summary>
    public class HandHistoryStartDate : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (DateTime.TryParseExact(System.Convert.ToString(value), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTime start))
                return start.ToLocalTime().ToString("dd MMM yyyy HH:mm", CultureInfo.InvariantCulture);
            return System.Convert.ToString(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// The hand strength shows when ActionValues holds a name, not the board's cards.
    /// </summary>
    public class HandHistoryHandStrength : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = System.Convert.ToString(value);
            return text != "" && !text.Split(',').All(x => int.TryParse(x, out _));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// A winner's line ("Winner") in gold, the others in white.
    /// </summary>
    public class HandHistoryWinnerText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToString(value) == "Winner" ? Color.FromHex("#F0D01E") : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// The card at the index given as parameter of the winner's space-separated cards as its image.
    /// </summary>
    public class HandVisualizerWinCards : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string[] cards = System.Convert.ToString(value).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int index = System.Convert.ToInt32(parameter);
            if (index < cards.Length && int.TryParse(cards[index], NumberStyles.Integer, CultureInfo.InvariantCulture, out int card))
                return ImageSource.FromFile(ModCommon.GetDeckCard(card));
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// True when the winner's cards reach the index given as parameter (Omaha's third to seventh).
    /// </summary>
    public class HandVisualizerWinCardsVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToString(value).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length > System.Convert.ToInt32(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    }
    #endregion
}
