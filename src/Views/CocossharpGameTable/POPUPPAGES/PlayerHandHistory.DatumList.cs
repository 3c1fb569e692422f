/*
 * Shows a player's hand history in a popup. The constructor builds the XAML layout, then turns
 * each history entry into a bound row inside a scroll view. The close handler pops the top page
 * off the popup navigation stack. Setup errors are logged rather than thrown, so a failure leaves
 * a partly filled or empty popup.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Extensions;
using TelviVia.Service;
using TelviVia.Services;
using TelviVia.Views.CocossharpGameTable.Bean;
using System;
using Xamarin.Forms;
using TelviVia.UtilityClasses;
using Plugin.CurrentActivity;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TelviVia.NativeControls;
using Android.Content;
using Android.OS;
using Android.Util;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {

       
        public PlayerHandHistory(List<PlayerHandHistoryModel.Datum> PlayerHandHistory)
        {
            try
            {
                InitializeComponent();
                InitUI(PlayerHandHistory);

            }catch(Exception ex)
            {
                Log.Error("Popup Exception", ex.Message);
            }



        }

        void InitUI(List<PlayerHandHistoryModel.Datum> PlayerHandHistory)
        {
            try
            {
                    BindingContext = this;
                    NativeStackLayout ll = new NativeStackLayout();

                    // Each pass overwrites MyEndCardView and OpenCardView, so after the loop they
                    // show the last entry's cards. An empty list leaves both unset and the scroll
                    // view empty.
                    foreach (var item in PlayerHandHistory)
                    {
                    MyEndCardView.MyCards = item.HoleCards;
                    OpenCardView.OpenCards = item.Cards;
                // A null or empty rank is replaced with "0" on the entry itself before binding, so
                // the row has a value to show.
                if(string.IsNullOrEmpty(item.Rank))
                {
                    item.Rank = "0";
                }

                NativeViewCell nativeViewCell = (NativeViewCell)new HandRowTemplate().LoadDataTemplate();
                nativeViewCell.BindingContext = item;
                        ll.Children.Add(nativeViewCell);
                    }
                    scrolllist.Content = ll;
            }
            catch(Exception e)
            {
                Log.Error("Popup Exception", e.Message);

            }
            

        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            
        }

        private async void CloseHandHistoyBtn(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync();
        }


    }

   

}
