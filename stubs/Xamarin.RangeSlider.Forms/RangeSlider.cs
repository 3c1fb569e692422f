// Stand-in for the Xamarin.Forms.RangeSlider package, written for this project.
using System;
using Xamarin.Forms;

namespace Xamarin.RangeSlider.Forms
{
    /// <summary>
    /// A slider with a lower and an upper thumb between MinimumValue and MaximumValue. A value
    /// set outside the range is clamped into it (while the range is not inverted), and each
    /// change of LowerValue or UpperValue raises its event.
    /// </summary>
    public class RangeSlider : View
    {
        public static readonly BindableProperty MinimumValueProperty =
            BindableProperty.Create(nameof(MinimumValue), typeof(float), typeof(RangeSlider), 0f);

        public static readonly BindableProperty MaximumValueProperty =
            BindableProperty.Create(nameof(MaximumValue), typeof(float), typeof(RangeSlider), 1f);

        public static readonly BindableProperty LowerValueProperty =
            BindableProperty.Create(nameof(LowerValue), typeof(float), typeof(RangeSlider), 0f,
                coerceValue: Clamp,
                propertyChanged: (b, o, n) => ((RangeSlider)b).LowerValueChanged?.Invoke(b, EventArgs.Empty));

        public static readonly BindableProperty UpperValueProperty =
            BindableProperty.Create(nameof(UpperValue), typeof(float), typeof(RangeSlider), 1f,
                coerceValue: Clamp,
                propertyChanged: (b, o, n) => ((RangeSlider)b).UpperValueChanged?.Invoke(b, EventArgs.Empty));

        public static readonly BindableProperty StepValueProperty =
            BindableProperty.Create(nameof(StepValue), typeof(float), typeof(RangeSlider), 0f);

        public static readonly BindableProperty StepValueContinuouslyProperty =
            BindableProperty.Create(nameof(StepValueContinuously), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty MinThumbHiddenProperty =
            BindableProperty.Create(nameof(MinThumbHidden), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty MaxThumbHiddenProperty =
            BindableProperty.Create(nameof(MaxThumbHidden), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty MinThumbTextHiddenProperty =
            BindableProperty.Create(nameof(MinThumbTextHidden), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty MaxThumbTextHiddenProperty =
            BindableProperty.Create(nameof(MaxThumbTextHidden), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty ShowTextAboveThumbsProperty =
            BindableProperty.Create(nameof(ShowTextAboveThumbs), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty BarHeightProperty =
            BindableProperty.Create(nameof(BarHeight), typeof(float), typeof(RangeSlider), 0f);

        public event EventHandler LowerValueChanged;

        public event EventHandler UpperValueChanged;

        public float MinimumValue
        {
            get => (float)GetValue(MinimumValueProperty);
            set => SetValue(MinimumValueProperty, value);
        }

        public float MaximumValue
        {
            get => (float)GetValue(MaximumValueProperty);
            set => SetValue(MaximumValueProperty, value);
        }

        public float LowerValue
        {
            get => (float)GetValue(LowerValueProperty);
            set => SetValue(LowerValueProperty, value);
        }

        public float UpperValue
        {
            get => (float)GetValue(UpperValueProperty);
            set => SetValue(UpperValueProperty, value);
        }

        public float StepValue
        {
            get => (float)GetValue(StepValueProperty);
            set => SetValue(StepValueProperty, value);
        }

        public bool StepValueContinuously
        {
            get => (bool)GetValue(StepValueContinuouslyProperty);
            set => SetValue(StepValueContinuouslyProperty, value);
        }

        public bool MinThumbHidden
        {
            get => (bool)GetValue(MinThumbHiddenProperty);
            set => SetValue(MinThumbHiddenProperty, value);
        }

        public bool MaxThumbHidden
        {
            get => (bool)GetValue(MaxThumbHiddenProperty);
            set => SetValue(MaxThumbHiddenProperty, value);
        }

        public bool MinThumbTextHidden
        {
            get => (bool)GetValue(MinThumbTextHiddenProperty);
            set => SetValue(MinThumbTextHiddenProperty, value);
        }

        public bool MaxThumbTextHidden
        {
            get => (bool)GetValue(MaxThumbTextHiddenProperty);
            set => SetValue(MaxThumbTextHiddenProperty, value);
        }

        public bool ShowTextAboveThumbs
        {
            get => (bool)GetValue(ShowTextAboveThumbsProperty);
            set => SetValue(ShowTextAboveThumbsProperty, value);
        }

        public float BarHeight
        {
            get => (float)GetValue(BarHeightProperty);
            set => SetValue(BarHeightProperty, value);
        }

        private static object Clamp(BindableObject bindable, object value)
        {
            var slider = (RangeSlider)bindable;
            float min = slider.MinimumValue, max = slider.MaximumValue, v = (float)value;
            if (min > max)
                return v;
            return Math.Min(max, Math.Max(min, v));
        }
    }
}
