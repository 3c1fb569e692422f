// The table's chip stack and board card controls, as the live table writes them in
// Views/GameTables/SubViews/GameTableControls.cs; the replayer uses the same two.
using System;
using System.Threading.Tasks;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.Views.GameTables.SubViews
{
    /// <summary>
    /// A chip stack on the table (a seat's bet, a side pot or the main pot): its amount and its
    /// resting place (DefaultX/DefaultY) that the pot animations return it to.
    /// </summary>
    public class CSTImageChip : ContentView
    {
        readonly Label lblChipValue = new Label { TextColor = Color.White, FontSize = 11, HorizontalTextAlignment = TextAlignment.Center };
        double _PlayerChipValue;
        public double DefaultX { get; set; }
        public double DefaultY { get; set; }

        public CSTImageChip()
        {
            Content = new StackLayout { Spacing = 0, Children = { new Image { Source = "chip.png", HeightRequest = 15, WidthRequest = 15 }, lblChipValue } };
        }

        public double PlayerChipValue
        {
            get { return _PlayerChipValue; }
            set
            {
                _PlayerChipValue = value;
                lblChipValue.Text = value > 0 ? ModCommon.ToKMB(value) : "";
                IsVisible = value > 0;
            }
        }

        /// <summary>
        /// Slides the stack to the pot and empties it.
        /// </summary>
        public async Task AnimateChipToPot()
        {
            try
            {
                await this.TranslateTo(0, 0, 300);
                PlayerChipValue = 0;
                TranslationX = DefaultX;
                TranslationY = DefaultY;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTImageChip-AnimateChipToPot " + ex.Message);
            }
        }

        public void ChipMoveToPotAnimation(double value, ChipType chipType)
        {
            PlayerChipValue = value;
        }
    }

    /// <summary>
    /// One board card: CardSource is the image shown.
    /// </summary>
    public class CSTImageFrame : ContentView
    {
        readonly Image imgCard = new Image { HeightRequest = 50, WidthRequest = 36 };
        int? ShownCard; // the card number shown, drawn again from the deck in use by "CHANGETHEME"
        public double DefaultX { get; set; }
        public double DefaultY { get; set; }

        public CSTImageFrame()
        {
            Content = imgCard;
        }

        public string CardSource
        {
            get { return imgCard.Source is FileImageSource f ? f.File : null; }
            set { imgCard.Source = value; }
        }

        /// <summary>
        /// GameCardValues.CLEARIMAGE empties the place (the blank card); a card number (0..51, as the
        /// table's board snapshot gives it) shows that card; "CHANGETHEME" draws the card shown
        /// again from the deck in use; other values are image names.
        /// </summary>
        public void SetCardValue(string CardValue)
        {
            if (CardValue == "CHANGETHEME")
                CardValue = ShownCard?.ToString() ?? CardSource;
            ShownCard = int.TryParse(CardValue, out int CardNo) ? CardNo : (int?)null;
            CardSource = CardValue == GameCardValues.CLEARIMAGE ? TelviVia.Models.GameTableCard.BLANKIMAGE : ShownCard != null ? ModCommon.GetDeckCard(CardNo) : CardValue;
        }

        /// <summary>
        /// A board card by its number (0..51) as the line carries it, or an image name.
        /// </summary>
        public void SetTableCardValue(string CardValue)
        {
            ShownCard = int.TryParse(CardValue, out int CardNo) ? CardNo : (int?)null;
            CardSource = ShownCard != null ? ModCommon.GetDeckCard(CardNo) : CardValue;
        }
    }
}
