using System;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace TelviVia.Views.ActionButton
{
    /// <summary>
    /// An image button with its caption on it; Completed is raised when a touch on it ends.
    /// </summary>
    public class SubmitImage : TouchView
    {
        public static readonly BindableProperty RegularSourceProperty = BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null, propertyChanged: (b, o, n) => ((SubmitImage)b).image.Source = (ImageSource)n);
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), null, propertyChanged: (b, o, n) => ((SubmitImage)b).label.Text = (string)n);

        private readonly Image image = new Image { Aspect = Aspect.Fill };
        private readonly Label label = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public event Action<VisualElement, TouchCompletedEventArgs> Completed;

        public ImageSource RegularSource { get { return (ImageSource)GetValue(RegularSourceProperty); } set { SetValue(RegularSourceProperty, value); } }
        public string LabelText { get { return (string)GetValue(LabelTextProperty); } set { SetValue(LabelTextProperty, value); } }
        public double RegularScale { get; set; } = 1;
        public double PressedScale { get; set; } = 1;

        public SubmitImage()
        {
            Grid grid = new Grid();
            grid.Children.Add(image);
            grid.Children.Add(label);
            Content = grid;
        }

        /// <summary>
        /// A completed touch, as the platform reports it.
        /// </summary>
        public void SendCompleted()
        {
            Completed?.Invoke(this, new TouchCompletedEventArgs());
        }
    }
}
