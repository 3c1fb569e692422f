/*
 * Builds the profile screen in code. Most labels bind to a page-local ProfilePageViewModel, but
 * the picture binds to the shared App.objMainUserViewModel. The view model is filled each time the
 * page appears. Tapping a default avatar copies its key into the view model and saves it through
 * the view model. The back button clears a flag on the shared view model before normal back
 * handling.
 */
using System;
using System.Linq;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;
using Xamarin.Forms;

namespace TelviVia.Views.Profile
{
    /// <summary>
    /// The logged-in player's profile, opened as a modal page from the header's nickname: the
    /// player's data as the server has it, and the default avatars to take one as the picture.
    /// </summary>
    public class ProfilePage : ContentPage
    {
        /// <summary>
        /// Created once per page instance and used as the BindingContext, so every BoundLabel reads
        /// from this object.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        Image ImgProfile;
        ListView AvatarList;

        public ProfilePage()
        {
            BindingContext = vm;
            BackgroundColor = Color.FromHex("#1B1B1B");
            ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];
            ImgProfile = new Image { HeightRequest = 80 };
            // The explicit source makes the picture follow the shared main view model rather than
            // vm, so any change made there updates this image too.
            ImgProfile.SetBinding(Image.SourceProperty, new Binding("ProfileImageSource", source: App.objMainUserViewModel));
            // ToList takes a snapshot, so later changes to ObjDefaultAvatar do not reach the list.
            // Each item must expose Key and Value, which the cell binds as text and image.
            AvatarList = new ListView
            {
                ItemsSource = AnimationCLS.ObjDefaultAvatar.ToList(),
                ItemTemplate = new DataTemplate(() =>
                {
                    var cell = new ImageCell { TextColor = Color.White };
                    cell.SetBinding(ImageCell.TextProperty, "Key");
                    cell.SetBinding(ImageCell.ImageSourceProperty, "Value");
                    return cell;
                })
            };
            AvatarList.ItemTapped += Handle_AvatarItemTapped;
            Content = new StackLayout
            {
                Padding = new Thickness(20),
                Children =
                {
                    ImgProfile,
                    BoundLabel("lblScreenName", "ScreenName", "{0}"),
                    BoundLabel("lblEmail", "UserEmail", "{0}"),
                    BoundLabel("lblVIPLevel", "VIPLevel", "VIP {0}"),
                    BoundLabel("lblMTTRank", "MTTRank", "Rank {0}"),
                    BoundLabel("lblPoints", "TotalPoints", "Points {0}"),
                    BoundLabel("lblChips", "PlayerChip", "Chips {0}"),
                    new Label { Text = "Choose your avatar", TextColor = Color.White },
                    AvatarList,
                }
            };
        }

        /// <summary>
        /// The binding has no source, so it resolves against the page's BindingContext (vm). The
        /// format wraps the value; for example, VIPLevel 3 with "VIP {0}" shows "VIP 3".
        /// </summary>
        private static Label BoundLabel(string automationId, string path, string format)
        {
            Label label = new Label { AutomationId = automationId, TextColor = Color.White };
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
            return label;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // async void, so the page is already shown while the data loads; the labels fill in as
            // the bindings update.
            await vm.ShowProfileData();
        }

        /// <summary>
        /// The tapped default avatar is kept on the server as the player's picture.
        /// </summary>
        private async void Handle_AvatarItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null) return;
                // dynamic resolves Key at run time; an item without a Key member throws, and the
                // catch below logs it.
                dynamic tappedItem = e.Item;
                vm.AvatarName = Convert.ToString(tappedItem.Key);
                await vm.SavePlayerAvatar();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage-Handle_AvatarItemTapped " + ex.Message);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Runs before base handling, so the flag is cleared even though the page then
                // closes normally.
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
