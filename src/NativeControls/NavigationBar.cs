/*
 * The constructor builds the whole layout: a back image and a title label side by side in a dark
 * horizontal strip 50 units high. Tapping the image forwards the tap to OnBackTapped, with this
 * bar as the sender, and the page decides what going back means.
 */
using System;
using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// A page's own header: a back arrow and a title. OnBackTapped is raised when the arrow is
    /// tapped.
    /// </summary>
    public class NavigationBar : ContentView
    {
        /// <summary>
        /// The callback copies each new Title into the label. It does not run for the default null,
        /// so the label stays empty until a title is set.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(NavigationBar), null, propertyChanged: (b, o, n) => ((NavigationBar)b).titleLabel.Text = (string)n);
        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }

        public event EventHandler OnBackTapped;

        private readonly Label titleLabel = new Label { TextColor = Color.White, FontSize = 18, VerticalOptions = LayoutOptions.Center };

        public NavigationBar()
        {
            Image back = new Image { Source = "IconBack", WidthRequest = 30, StyleId = "ImgNavigationBack" };
            TapGestureRecognizer tap = new TapGestureRecognizer();
            // With no handler attached, a tap on the arrow does nothing.
            tap.Tapped += (s, e) => OnBackTapped?.Invoke(this, e);
            back.GestureRecognizers.Add(tap);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Color.FromHex("#1B1B1B"), HeightRequest = 50, Padding = new Thickness(5, 0), Children = { back, titleLabel } };
        }
    }
}
