/*
 * Builds a touchable image button: a Grid holds an Image with a Label layered above it. Each
 * bindable property's change callback pushes the new value into the private Image or Label.
 * SendCompleted raises Completed only while the view is enabled.
 */
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace TelviVia.Views.ActionButton
{
    /// <summary>
    /// An image button with a caption: shows RegularSource with LabelText over it and raises
    /// Completed when the touch ends on it.
    /// </summary>
    public class SubmitImage : TouchView
    {
        public static readonly BindableProperty RegularSourceProperty = BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null,
            propertyChanged: (b, o, n) => ((SubmitImage)b).ObjImage.Source = (ImageSource)n);
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), string.Empty,
            propertyChanged: (b, o, n) => ((SubmitImage)b).ObjLabel.Text = (string)n);
        /// <summary>
        /// RegularScale and PressedScale are only stored here; their default of 1.0 means no
        /// scaling.
        /// </summary>
        public static readonly BindableProperty RegularScaleProperty = BindableProperty.Create(nameof(RegularScale), typeof(double), typeof(SubmitImage), 1.0);
        public static readonly BindableProperty PressedScaleProperty = BindableProperty.Create(nameof(PressedScale), typeof(double), typeof(SubmitImage), 1.0);

        readonly Image ObjImage = new Image { Aspect = Aspect.Fill };
        readonly Label ObjLabel = new Label { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TextColor = Color.White };

        public event TouchViewCompletedHandler Completed;

        public SubmitImage()
        {
            // A later Grid child draws on top, so the caption appears over the image.
            Content = new Grid { Children = { ObjImage, ObjLabel } };
        }

        public ImageSource RegularSource
        {
            get { return (ImageSource)GetValue(RegularSourceProperty); }
            set { SetValue(RegularSourceProperty, value); }
        }

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        public double RegularScale
        {
            get { return (double)GetValue(RegularScaleProperty); }
            set { SetValue(RegularScaleProperty, value); }
        }

        public double PressedScale
        {
            get { return (double)GetValue(PressedScaleProperty); }
            set { SetValue(PressedScaleProperty, value); }
        }

        /// <summary>
        /// The touch ended on the button (the platform's touch handler, or the host, calls it).
        /// </summary>
        public void SendCompleted()
        {
            // While the view is disabled the touch is dropped and is not replayed when it becomes
            // enabled again.
            if (IsEnabled)
                Completed?.Invoke(this, new TouchCompletedEventArgs());
        }
    }
}
