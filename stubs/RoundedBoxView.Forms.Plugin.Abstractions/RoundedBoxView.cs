// Stand-in for the Xam.Plugins.Forms.RoundedBoxView package, written for this project.
using Xamarin.Forms;

namespace RoundedBoxView.Forms.Plugin.Abstractions
{
    /// <summary>
    /// A BoxView with rounded corners and a border. Its CornerRadius is one double for all four
    /// corners and hides BoxView's own CornerRadius.
    /// </summary>
    public class RoundedBoxView : BoxView
    {
        public static new readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(RoundedBoxView), 0d);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RoundedBoxView), Color.Transparent);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(RoundedBoxView), 0);

        public new double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int BorderThickness
        {
            get => (int)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }
    }
}
