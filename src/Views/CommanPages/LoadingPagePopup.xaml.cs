/*
 * Shows a loading popup whose layout comes from compiled XAML. A grid tap closes the top popup
 * only while a game table is open, and the back button is swallowed.
 */
using System;
using TelviVia.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPagePopup : PopupPage
    {
        public bool IsPageOpen;
        public LoadingPagePopup()
        {
            InitializeComponent();
        }

        public void OnGridTap(object sender, EventArgs args)
        {
            try
            {
                // The stack count check avoids popping when no popup is shown.
                if (ModCommon.IsGameTableOpen && PopupNavigation.Instance.PopupStack.Count >0 )
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"LoadingPagePopup - OnGridTap {ex.Message} {ex.StackTrace}");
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
            IsPageOpen = false;
        }

    }

}
