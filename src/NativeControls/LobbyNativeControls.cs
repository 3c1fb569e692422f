using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// A list cell that the platform renderer draws with a touch ripple.
    /// </summary>
    public class RippleViewCell : ViewCell
    {
    }

    /// <summary>
    /// A label that the platform renderer draws with the native font.
    /// </summary>
    public class NativeLabel : Label
    {
    }

    /// <summary>
    /// A seat bar: ProgressValue of MaxValue seats taken.
    /// </summary>
    public class NativeProgressbar : ProgressBar
    {
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(int), typeof(NativeProgressbar), 0, propertyChanged: OnValueChanged);
        public static readonly BindableProperty ProgressValueProperty = BindableProperty.Create(nameof(ProgressValue), typeof(int), typeof(NativeProgressbar), 0, propertyChanged: OnValueChanged);

        public int MaxValue { get { return (int)GetValue(MaxValueProperty); } set { SetValue(MaxValueProperty, value); } }
        public int ProgressValue { get { return (int)GetValue(ProgressValueProperty); } set { SetValue(ProgressValueProperty, value); } }

        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            NativeProgressbar bar = (NativeProgressbar)bindable;
            bar.Progress = bar.MaxValue > 0 ? (double)bar.ProgressValue / bar.MaxValue : 0;
        }
    }
}
