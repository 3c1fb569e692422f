/*
 * Shows a popup, built entirely in code, with two live lists. The first lists players, with
 * buy-in, stack and result columns; the second lists watchers. The two public properties read and
 * write the ListViews' ItemsSource directly. The table's own ObservableCollections therefore
 * become the sources, and additions or removals made while the popup is open show at once. Player
 * rows and the header row share Row, so their columns line up. Rows bind TableResult members by
 * name. The close icon pops the top popup, and OnDisappearing clears IsPageOpen.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// The cash table's stats (menu STATS): the players at the table with the chips they brought,
    /// their stacks and results, and the watchers. The table hands its two lists over before it
    /// pushes the popup; they keep updating while it is open.
    /// </summary>
    public class PlayerRealtimeResult : PopupPage, IDisposable
    {
        /// <summary>
        /// This class never sets the flag to true; the owner does when it pushes the page.
        /// </summary>
        public bool IsPageOpen;
        readonly ListView PlayerList;
        readonly ListView WatcherList;

        public ObservableCollection<TableResult> objPlayerList
        {
            // The getter casts ItemsSource directly, so it returns null until a collection has
            // been assigned.
            get { return (ObservableCollection<TableResult>)PlayerList.ItemsSource; }
            set { PlayerList.ItemsSource = value; }
        }

        public ObservableCollection<TableResult> objWatcherPlayerList
        {
            get { return (ObservableCollection<TableResult>)WatcherList.ItemsSource; }
            set { WatcherList.ItemsSource = value; }
        }

        public PlayerRealtimeResult()
        {
            BackgroundColor = Color.FromHex("#9907080A");
            // Taps on the dimmed background do nothing, so only the close icon dismisses the page.
            CloseWhenBackgroundIsClicked = false;
            PlayerList = new ListView { HasUnevenRows = true, BackgroundColor = Color.Transparent, SeparatorVisibility = SeparatorVisibility.None, ItemTemplate = new DataTemplate(PlayerRow) };
            WatcherList = new ListView { HasUnevenRows = true, BackgroundColor = Color.Transparent, SeparatorVisibility = SeparatorVisibility.None, ItemTemplate = new DataTemplate(WatcherRow) };
            var ImgClosePopup = new Image { Source = AnimationCLS.Icon_PopupPageClose, HorizontalOptions = LayoutOptions.End, WidthRequest = 30 };
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            Content = new StackLayout
            {
                Margin = new Thickness(30, 40),
                BackgroundColor = Color.FromHex("#232122"),
                Padding = 10,
                Children =
                {
                    ImgClosePopup,
                    new Label { Text = "Table Stats", TextColor = Color.FromHex("#B9B9B9"), FontSize = 20, HorizontalOptions = LayoutOptions.Center },
                    Row(new Label { Text = "Player" }, new Label { Text = "Buy-in" }, new Label { Text = "Stack" }, new Label { Text = "Result" }),
                    PlayerList,
                    new Label { Text = "Watchers", TextColor = Color.FromHex("#B9B9B9"), FontSize = 16 },
                    WatcherList
                }
            };
        }

        /// <summary>
        /// The first cell gets 40 star units and each later one 20. Four cells give 40:20:20:20,
        /// that is 40% for the name and 20% for each number. Every label's colour and size are
        /// overwritten here.
        /// </summary>
        static Grid Row(params Label[] cells)
        {
            var grid = new Grid { ColumnSpacing = 4 };
            for (int i = 0; i < cells.Length; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(i == 0 ? 40 : 20, GridUnitType.Star) });
                cells[i].TextColor = Color.White;
                cells[i].FontSize = 14;
                Grid.SetColumn(cells[i], i);
                grid.Children.Add(cells[i]);
            }
            return grid;
        }

        static ViewCell PlayerRow()
        {
            var name = new Label();
            name.SetBinding(Label.TextProperty, "PlayerName");
            var buyIn = new Label();
            // Two fixed decimals, so a buy-in of 150 shows as "150.00".
            buyIn.SetBinding(Label.TextProperty, "BuyIn", stringFormat: "{0:0.00}");
            var stack = new Label();
            stack.SetBinding(Label.TextProperty, "Stack", stringFormat: "{0:0.00}");
            var result = new Label();
            // For a numeric Result, the three sections give an explicit sign. 12.5 shows as
            // "+12.50", -3 as "-3.00" and 0 as "0.00".
            result.SetBinding(Label.TextProperty, "Result", stringFormat: "{0:+0.00;-0.00;0.00}");
            return new ViewCell { View = Row(name, buyIn, stack, result) };
        }

        /// <summary>
        /// Watcher rows bypass Row, so their label sets its own colour and size.
        /// </summary>
        static ViewCell WatcherRow()
        {
            var name = new Label { TextColor = Color.White, FontSize = 14 };
            name.SetBinding(Label.TextProperty, "PlayerName");
            return new ViewCell { View = name };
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
                ModCommon.TraceLog("Error PlayerRealtimeResult OnBtnClosePopup " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The flag clears on any way of leaving, not only through the close icon.
            IsPageOpen = false;
        }

        #region IDisposable Support
        /// <summary>
        /// The flag makes repeated Dispose calls return at once.
        /// </summary>
        bool disposed = false;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        ~PlayerRealtimeResult() { Dispose(); }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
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
