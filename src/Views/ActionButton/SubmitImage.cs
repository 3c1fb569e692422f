using System;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.Views.ActionButton
{
    /// <summary>
    /// The app's image button: an image with a caption on it, scaled while pressed; Completed is
    /// raised when a touch on it completes.
    /// </summary>
    public class SubmitImage : TouchEffect.TouchView
    {
        #region Properties
        public static readonly BindableProperty RegularSourceProperty = BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null, propertyChanged: (b, o, n) => ((SubmitImage)b).ButtonImage.Source = (ImageSource)n);
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), null, propertyChanged: (b, o, n) => ((SubmitImage)b).ButtonLabel.Text = (string)n);
        public static readonly BindableProperty RegularScaleProperty = BindableProperty.Create(nameof(RegularScale), typeof(double), typeof(SubmitImage), 1d);
        public static readonly BindableProperty PressedScaleProperty = BindableProperty.Create(nameof(PressedScale), typeof(double), typeof(SubmitImage), 1d);

        public ImageSource RegularSource { get { return (ImageSource)GetValue(RegularSourceProperty); } set { SetValue(RegularSourceProperty, value); } }
        public string LabelText { get { return (string)GetValue(LabelTextProperty); } set { SetValue(LabelTextProperty, value); } }
        public double RegularScale { get { return (double)GetValue(RegularScaleProperty); } set { SetValue(RegularScaleProperty, value); } }
        public double PressedScale { get { return (double)GetValue(PressedScaleProperty); } set { SetValue(PressedScaleProperty, value); } }

        public event TouchViewCompletedHandler Completed;

        private readonly Image ButtonImage = new Image { Aspect = Aspect.Fill };
        private readonly Label ButtonLabel = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.White };
        #endregion

        public SubmitImage()
        {
            Grid grid = new Grid();
            grid.Children.Add(ButtonImage);
            grid.Children.Add(ButtonLabel);
            Content = grid;
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => SendCompleted();
            GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Raises Completed as a finished touch does.
        /// </summary>
        public void SendCompleted()
        {
            try
            {
                if (IsEnabled)
                {
                    Completed?.Invoke(this, new TouchEffect.EventArgs.TouchCompletedEventArgs());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SubmitImage-SendCompleted " + ex.Message);
            }
        }
    }
}
