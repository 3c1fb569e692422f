/*
 * Shows a full-page loading popup whose XAML binds to its own two bindable properties: a table
 * background image name and a loader-running flag. Each time it appears, it sets the background to
 * the current table name plus ".png" and starts the loader. Disappearing stops the loader. The
 * hardware back button cannot close it. A tap closes it only once the game table is open.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace TelviVia.Views.CommanPages
{
    public partial class GamePageLoadingPopup : PopupPage
    {


        /// <summary>
        /// The default is built from the table name only once, when the static field is first set
        /// up, so OnAppearing re-derives the value each time the popup is shown.
        /// </summary>
        public static readonly BindableProperty TableDefaultBackgroundProperty =
            BindableProperty.Create(propertyName: "TableDefaultBackground",
                returnType: typeof(string),
                declaringType: typeof(GamePageLoadingPopup),
                defaultValue: SettingsImplementationChanges.TABLENAME + ".png", propertyChanged: null, defaultBindingMode: Xamarin.Forms.BindingMode.OneWay, validateValue: null, coerceValue: null);


        public static readonly BindableProperty IsLoaderRunningProperty = BindableProperty.Create(propertyName: "IsLoaderRunning",
                       returnType: typeof(bool),
                       declaringType: typeof(GamePageLoadingPopup),
                       defaultValue: false,
                       defaultBindingMode: BindingMode.OneWay);
        public bool IsPageOpen = false;

        public string TableDefaultBackground
        {
            get { return (string)GetValue(TableDefaultBackgroundProperty); }
            set
            {
                SetValue(TableDefaultBackgroundProperty, value);
            }
        }
        public bool IsLoaderRunning
        {
            get { return (bool)GetValue(IsLoaderRunningProperty); }
            set
            {
                SetValue(IsLoaderRunningProperty, value);
            }
        }


        public GamePageLoadingPopup()
        {
            InitializeComponent();
            // Binding to itself lets the XAML read TableDefaultBackground and IsLoaderRunning
            // directly.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {

                // For example, if the table name is now "green", a stored "red.png" is replaced
                // with "green.png".
                if (TableDefaultBackground != SettingsImplementationChanges.TABLENAME + ".png")
                {
                    TableDefaultBackground = SettingsImplementationChanges.TABLENAME + ".png";
                }
                IsLoaderRunning = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnAppearing " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public void OnGridTap(Object sender, EventArgs args)
        {
            try
            {
                // Taps are ignored until the game table is open. The stack check keeps a popup
                // that is not on the popup stack from being removed.
                if (ModCommon.IsGameTableOpen)
                {
                    if (PopupNavigation.Instance.PopupStack.Contains(this))
                        PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("GamePageLoadingPopup - OnGridTap " + ex.Message + " " + ex.StackTrace);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the popup stays open.
            return true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Both flags are cleared here on every close, including closes by tap.
            IsLoaderRunning = false;
            IsPageOpen = false;
        }
    }
}
