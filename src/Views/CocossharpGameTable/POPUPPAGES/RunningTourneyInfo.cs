/*
 * Shows the current state of one running tournament in a popup built in code. The owner sets
 * TourID before pushing. On every appearance, OnAppearing builds a TournamentViewModel for that id
 * and awaits GetTournamentDetails. It then writes the name, status, player count and prize pool
 * into the labels and sets the standings list's source. Null details produce a placeholder name,
 * "No data" and an empty list. Exceptions are only logged, so the labels keep whatever they showed
 * before. Because loading repeats on each appearance, a reused instance refreshes whenever it is
 * shown again.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Tournament;
using Xamarin.Forms;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// The tournament table's stats (menu STATS): the running tournament TourID as the server has
    /// it now (web API GetTournamentDetails): its status, players, prize pool and the standings.
    /// </summary>
    public class RunningTourneyInfo : PopupPage, IDisposable
    {
        public bool IsPageOpen;
        /// <summary>
        /// This must be set before the page appears; left at 0, the load asks for tournament 0.
        /// </summary>
        public int TourID;
        readonly Label lblTourneyName = new Label { TextColor = Color.FromHex("#B9B9B9"), FontSize = 20, HorizontalOptions = LayoutOptions.Center };
        readonly Label lblStatus = new Label { TextColor = Color.White, FontSize = 14 };
        readonly Label lblPlayers = new Label { TextColor = Color.White, FontSize = 14 };
        readonly Label lblPrizePool = new Label { TextColor = Color.White, FontSize = 14 };
        readonly ListView StandingList;

        public RunningTourneyInfo()
        {
            BackgroundColor = Color.FromHex("#9907080A");
            // Taps on the dimmed background do nothing, so only the close icon dismisses the page.
            CloseWhenBackgroundIsClicked = false;
            StandingList = new ListView { HasUnevenRows = true, BackgroundColor = Color.Transparent, SeparatorVisibility = SeparatorVisibility.None, ItemTemplate = new DataTemplate(StandingRow) };
            var ImgClosePopup = new Image { Source = AnimationCLS.Icon_PopupPageClose, HorizontalOptions = LayoutOptions.End, WidthRequest = 30 };
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            Content = new StackLayout
            {
                Margin = new Thickness(30, 40),
                BackgroundColor = Color.FromHex("#232122"),
                Padding = 10,
                Children = { ImgClosePopup, lblTourneyName, lblStatus, lblPlayers, lblPrizePool, StandingList }
            };
        }

        /// <summary>
        /// The columns split 15:55:30, giving 15% to the rank, 55% to the name and 30% to the
        /// chips.
        /// </summary>
        static ViewCell StandingRow()
        {
            var grid = new Grid { ColumnSpacing = 4 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(55, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            // A path's index is also its column, so this order has to match the column widths
            // above.
            string[] paths = { "Sr", "Players", "Chips" };
            for (int i = 0; i < paths.Length; i++)
            {
                var cell = new Label { TextColor = Color.White, FontSize = 14 };
                cell.SetBinding(Label.TextProperty, paths[i]);
                Grid.SetColumn(cell, i);
                grid.Children.Add(cell);
            }
            return new ViewCell { View = grid };
        }

        protected override async void OnAppearing()
        {
            // The base call comes first. The load's exceptions are caught here, since this async
            // void method has no caller that could observe them.
            base.OnAppearing();
            try
            {
                TournamentInfo details = await new TournamentViewModel(TourID).GetTournamentDetails(TourID);
                if (details == null)
                {
                    // Only the name, the status and the list are reset here. The player and
                    // prize-pool labels keep text from an earlier load on a reused instance.
                    lblTourneyName.Text = "Tournament " + TourID;
                    lblStatus.Text = "No data";
                    StandingList.ItemsSource = null;
                    return;
                }
                lblTourneyName.Text = details.TournamentName;
                lblStatus.Text = "Status : " + details.Status;
                // For example, 12 players of a maximum of 50 shows as "Players : 12/50".
                lblPlayers.Text = string.Format("Players : {0}/{1}", details.Players, details.MaxPlayers);
                lblPrizePool.Text = "Prize Pool : " + details.PrizePool;
                StandingList.ItemsSource = details.PlayersList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RunningTourneyInfo OnAppearing " + ex.Message);
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // The pop takes whatever popup is on top; the count check skips it when the
                    // stack is empty.
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RunningTourneyInfo OnBtnClosePopup " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The flag clears on any way of leaving; this class never sets it to true.
            IsPageOpen = false;
        }

        #region IDisposable Support
        bool disposed = false;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        ~RunningTourneyInfo() { Dispose(); }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return at once, so the handle is disposed only once.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}
