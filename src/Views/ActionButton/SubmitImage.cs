using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace TelviVia.Views.ActionButton
{
    /// <summary>
    /// The app's image button: an image with a caption on it that raises Completed when a touch
    /// on it ends.
    /// </summary>
    public class SubmitImage : TouchEffect.TouchView
    {
        #region Properties
        public static readonly BindableProperty RegularSourceProperty = BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null, propertyChanged: (b, o, n) => ((SubmitImage)b).image.Source = (ImageSource)n);
        public static readonly BindableProperty RegularScaleProperty = BindableProperty.Create(nameof(RegularScale), typeof(double), typeof(SubmitImage), 1d);
        public static readonly BindableProperty PressedScaleProperty = BindableProperty.Create(nameof(PressedScale), typeof(double), typeof(SubmitImage), 1d);
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), null, propertyChanged: (b, o, n) => ((SubmitImage)b).label.Text = (string)n);

        public ImageSource RegularSource { get { return (ImageSource)GetValue(RegularSourceProperty); } set { SetValue(RegularSourceProperty, value); } }
        public double RegularScale { get { return (double)GetValue(RegularScaleProperty); } set { SetValue(RegularScaleProperty, value); } }
        public double PressedScale { get { return (double)GetValue(PressedScaleProperty); } set { SetValue(PressedScaleProperty, value); } }
        public string LabelText { get { return (string)GetValue(LabelTextProperty); } set { SetValue(LabelTextProperty, value); } }

        /// <summary>
        /// Raised when a touch on the button ends.
        /// </summary>
        public event Action<VisualElement, TouchCompletedEventArgs> Completed;

        private readonly Image image = new Image { Aspect = Aspect.Fill };
        private readonly Label label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.White };
        #endregion

        public SubmitImage()
        {
            Grid grid = new Grid();
            grid.Children.Add(image);
            grid.Children.Add(label);
            Content = grid;
        }

        /// <summary>
        /// The end of a touch on the button.
        /// </summary>
        public void SendCompleted()
        {
            try
            {
                Completed?.Invoke(this, new TouchCompletedEventArgs());
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error SubmitImage-SendCompleted " + ex.Message);
            }
        }
    }
}
