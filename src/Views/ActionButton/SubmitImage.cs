using System;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace TelviVia.Views.ActionButton
{
    /// <summary>
    /// The app's image button: an image with a label over it that raises Completed when touched.
    /// </summary>
    public class SubmitImage : TouchView
    {
        public static readonly BindableProperty RegularSourceProperty = BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null, propertyChanged: (b, o, n) => ((SubmitImage)b).image.Source = (ImageSource)n);
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), null, propertyChanged: (b, o, n) => ((SubmitImage)b).label.Text = (string)n);
        public static readonly BindableProperty RegularScaleProperty = BindableProperty.Create(nameof(RegularScale), typeof(double), typeof(SubmitImage), 1d);
        public static readonly BindableProperty PressedScaleProperty = BindableProperty.Create(nameof(PressedScale), typeof(double), typeof(SubmitImage), 1d);

        readonly Image image = new Image { Aspect = Aspect.Fill };
        readonly Label label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.White };

        public event Action<VisualElement, TouchCompletedEventArgs> Completed;

        public SubmitImage()
        {
            var grid = new Grid();
            grid.Children.Add(image);
            grid.Children.Add(label);
            Content = grid;
        }

        public ImageSource RegularSource { get { return (ImageSource)GetValue(RegularSourceProperty); } set { SetValue(RegularSourceProperty, value); } }
        public string LabelText { get { return (string)GetValue(LabelTextProperty); } set { SetValue(LabelTextProperty, value); } }
        public double RegularScale { get { return (double)GetValue(RegularScaleProperty); } set { SetValue(RegularScaleProperty, value); } }
        public double PressedScale { get { return (double)GetValue(PressedScaleProperty); } set { SetValue(PressedScaleProperty, value); } }

        /// <summary>
        /// The end of a touch: raises Completed while the control is enabled.
        /// </summary>
        public void SendCompleted()
        {
            if (IsEnabled) Completed?.Invoke(this, new TouchCompletedEventArgs());
        }
    }
}
