/*
 * A two-state check box built from a tick image and a label. Its bindable properties push changes
 * straight into those child views. The image and label are created with the same look as the
 * property defaults, because propertyChanged never fires for a default value.
 */
using System;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.Views.GameTables.SubViews
{
    /// <summary>
    /// The table popups' check box: a tick image and its text. A tap turns it on or off while it
    /// is enabled; every change of IsChecked raises OnCheckedChanged with the box's CheckID.
    /// </summary>
    public class CSTCheckBox : ContentView
    {
        /// <summary>
        /// This event is raised with CheckID and the new state. It fires for taps and also for
        /// IsChecked set from code or a binding, including while the box is disabled.
        /// </summary>
        public event Action<string, bool> OnCheckedChanged;

        public static readonly BindableProperty CheckIDProperty = BindableProperty.Create(nameof(CheckID), typeof(string), typeof(CSTCheckBox), string.Empty);
        public static readonly BindableProperty CheckTextProperty = BindableProperty.Create(nameof(CheckText), typeof(string), typeof(CSTCheckBox), string.Empty,
            propertyChanged: (b, o, n) => ((CSTCheckBox)b).lblCheckText.Text = (string)n);
        /// <summary>
        /// Xamarin.Forms runs propertyChanged only when the value really differs, so setting
        /// IsChecked to its current value raises nothing.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CSTCheckBox), false,
            propertyChanged: (b, o, n) => ((CSTCheckBox)b).CheckedChanged((bool)n));
        /// <summary>
        /// The value is parsed by Color.FromHex, which also takes an eight-digit form with alpha
        /// first.
        /// </summary>
        public static readonly BindableProperty CheckTextColorProperty = BindableProperty.Create(nameof(CheckTextColor), typeof(string), typeof(CSTCheckBox), "#F5F5F5",
            propertyChanged: (b, o, n) => ((CSTCheckBox)b).lblCheckText.TextColor = Color.FromHex((string)n));

        readonly Image imgCheck = new Image { Source = "CheckBoxOff", WidthRequest = 25, HeightRequest = 25, VerticalOptions = LayoutOptions.Center };
        readonly Label lblCheckText = new Label { FontSize = 14, TextColor = Color.FromHex("#F5F5F5"), VerticalOptions = LayoutOptions.Center };

        public CSTCheckBox()
        {
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 8, Children = { imgCheck, lblCheckText } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // A disabled box ignores taps. Its state can still change from code.
                if (IsEnabled)
                    IsChecked = !IsChecked;
            };
            GestureRecognizers.Add(tap);
        }

        public string CheckID { get { return (string)GetValue(CheckIDProperty); } set { SetValue(CheckIDProperty, value); } }
        public string CheckText { get { return (string)GetValue(CheckTextProperty); } set { SetValue(CheckTextProperty, value); } }
        public bool IsChecked { get { return (bool)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }
        /// <summary>
        /// The text's colour as a hex string (a disabled box is dimmed with "#88f5f5f5").
        /// </summary>
        public string CheckTextColor { get { return (string)GetValue(CheckTextColorProperty); } set { SetValue(CheckTextColorProperty, value); } }

        void CheckedChanged(bool value)
        {
            try
            {
                imgCheck.Source = value ? "CheckBoxOn" : "CheckBoxOff";
                // An exception thrown by a subscriber is caught and logged here, so it never
                // reaches the tap or the binding that set the value.
                OnCheckedChanged?.Invoke(CheckID, value);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTCheckBox-CheckedChanged " + ex.Message);
            }
        }
    }
}
