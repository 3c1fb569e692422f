using Xamarin.Forms;
using Xamarin.RangeSlider.Forms;

namespace TelviVia.Views.GameTables.SubViews
{
    /// <summary>
    /// The bet bar's slider: a range slider whose lower thumb is the stake. NormalizedValue puts
    /// the lower thumb at a fraction of the range (0 the minimum, 1 the maximum).
    /// </summary>
    public class CSTRangeSliderCommon : RangeSlider
    {
        public float NormalizedValue
        {
            get { return MaximumValue > MinimumValue ? (LowerValue - MinimumValue) / (MaximumValue - MinimumValue) : 0; }
            set { LowerValue = MinimumValue + value * (MaximumValue - MinimumValue); }
        }
    }

    /// <summary>
    /// A preset button of the bet bar: ButtonText is its caption, ButtonType the preset it stands
    /// for ("slot,kind", e.g. "2,BB" or "4,1/2"); a tap raises OnButtonClickClicked with ButtonType.
    /// </summary>
    public class CSTButtonBetBar : Button
    {
        public event ButtonClickDelegate OnButtonClickClicked;
        public string ButtonType { get; set; }

        public CSTButtonBetBar()
        {
            Clicked += (s, e) =>
            {
                if (IsEnabled)
                    OnButtonClickClicked?.Invoke(ButtonType, 0);
            };
        }

        public string ButtonText
        {
            get { return Text; }
            set { Text = value; }
        }

        public double ActionFontSize
        {
            get { return FontSize; }
            set { FontSize = value; }
        }
    }
}
