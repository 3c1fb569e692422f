using System;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.Views.Profile
{
    /// <summary>
    /// The logged-in player's profile, opened as a modal page from the header's nickname.
    /// </summary>
    public class ProfilePage : ContentPage
    {
        public ProfilePage()
        {
            BindingContext = App.objMainUserViewModel;
            BackgroundColor = Color.FromHex("#1B1B1B");
            ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];
            Content = new StackLayout
            {
                Padding = new Thickness(20),
                Children =
                {
                    new Image { Source = App.objMainUserViewModel.ProfileImageSource, HeightRequest = 80 },
                    BoundLabel("lblScreenName", "ScreenName", "{0}"),
                    BoundLabel("lblEmail", "UserEmail", "{0}"),
                    BoundLabel("lblVIPLevel", "VIPLevel", "VIP {0}"),
                    BoundLabel("lblChips", "PlayerChipDisplay", "Chips {0}"),
                }
            };
        }

        private static Label BoundLabel(string automationId, string path, string format)
        {
            Label label = new Label { AutomationId = automationId, TextColor = Color.White };
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
            return label;
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                App.objMainUserViewModel.isBackBtnVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage-OnBackButtonPressed " + ex.Message);
            }
            return base.OnBackButtonPressed();
        }
    }
}
