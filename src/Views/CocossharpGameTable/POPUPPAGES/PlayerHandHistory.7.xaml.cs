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
            // Any failure is only logged, so the popup still opens, possibly empty or half built.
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
            // If an item throws, the rows added so far are never attached, because
            // scrolllist.Content is only set after the loop.
            try
            {
                    BindingContext = this;
                    NativeStackLayout ll = new NativeStackLayout();

                    foreach (var item in PlayerHandHistory)
                    {
                    MyEndCardView.MyCards = item.HoleCards;
                    OpenCardView.OpenCards = item.Cards;
                if(string.IsNullOrEmpty(item.Rank))
                {
                    // An empty or null Rank becomes "0" before binding. This changes the caller's
                    // list item itself, not a copy.
                    item.Rank = "0";
                }

                // Each row gets its own cell whose BindingContext is the item, so the template's
                // binding paths (MyCard1, OpenCard1, HandNumber, PlayerName) resolve against that
                // Datum.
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
            // This pops the topmost popup on the stack, which is this page only while nothing else
            // has been pushed above it.
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync();
        }

        private sealed partial class HandRowTemplate
        {
            internal object LoadDataTemplate()
            {
                Grid grid = new Grid
                {
                    StyleId = "ClubGrid",
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(0)
                };

                // Ten star columns, 116 parts in all. Column 0 is a thin gutter, columns 1 and 2
                // hold the player's cards, columns 4 to 8 hold the board cards, and column 9 is a
                // trailing gap.
                foreach (var width in new[] { 1, 15, 20, 5, 12, 12, 12, 12, 12, 3 })
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                }
                // Row 0 is 82 units high and holds every view. Row 1 is a 3-unit spacer between
                // rows of the list.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(82) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });

                Image background = new Image
                {
                    Aspect = Aspect.Fill,
                    Source = ImageSource.FromFile("HandCardsBG"),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(5, 5, 5, 5)
                };
                Grid.SetRow(background, 0);
                Grid.SetColumn(background, 0);
                // The background spans all ten columns, so it sits behind every card and label in
                // row 0.
                Grid.SetColumnSpan(background, 10);
                grid.Children.Add(background);

                // These cards get no converter, so each bound value must already be usable as an
                // image source.
                Image myCard1 = CardImage(1, "MyCard1", null);
                // A margin with equal and opposite left and right values shifts the image sideways
                // without shrinking it. Here (15, 0, -15, 0) moves MyCard2 15 units right, so the
                // cards in one column overlap like a fanned hand.
                myCard1.Margin = new Thickness(2, 0, -2, 0);
                grid.Children.Add(myCard1);

                Image myCard2 = CardImage(1, "MyCard2", null);
                myCard2.Margin = new Thickness(15, 0, -15, 0);
                myCard2.IsVisible = true;
                grid.Children.Add(myCard2);

                Image myCard3 = CardImage(1, "MyCard3", null);
                myCard3.Margin = new Thickness(28, 0, -28, 0);
                myCard3.IsVisible = true;
                grid.Children.Add(myCard3);

                Image myCard4 = CardImage(2, "MyCard4", null);
                myCard4.Margin = new Thickness(1.5, 0, -1.5, 0);
                // TranslationX applies after layout, so this extra -12 moves the card without
                // affecting its neighbours' placement.
                myCard4.TranslationX = -12;
                grid.Children.Add(myCard4);

                Image myCard5 = CardImage(2, "MyCard5", null);
                myCard5.Margin = new Thickness(14.5, 0, -14.5, 0);
                myCard5.TranslationX = -12;
                grid.Children.Add(myCard5);

                Image myCard6 = CardImage(2, "MyCard6", null);
                myCard6.Margin = new Thickness(18.5, 0, -14.5, 0);
                grid.Children.Add(myCard6);

                Image myCard7 = CardImage(2, "MyCard7", null);
                myCard7.Margin = new Thickness(22, 0, -35, 0);
                grid.Children.Add(myCard7);

                for (int index = 1; index <= 5; index++)
                {
                    // Index 1 to 5 maps to columns 4 to 8 and to the paths OpenCard1 to OpenCard5.
                    // Only these go through the card converter.
                    grid.Children.Add(CardImage(index + 3, "OpenCard" + index, CardConverter()));
                }

                Label handNumber = TextLabel(10, Color.White, LayoutOptions.Start, LayoutOptions.Start, new Thickness(10, 5, 0, 0));
                handNumber.SetBinding(Label.TextProperty, new Binding("HandNumber", stringFormat: "Hands ID: {0}"));
                grid.Children.Add(handNumber);

                Label playerName = TextLabel(6, Color.White, LayoutOptions.End, LayoutOptions.Start, new Thickness(10, 0, 0, 6));
                playerName.SetBinding(Label.TextProperty, new Binding("PlayerName"));
                grid.Children.Add(playerName);

                Label netWins = TextLabel(10, Color.White, LayoutOptions.End, LayoutOptions.Center, new Thickness(0, 0, 0, 5));
                // netWins and bets have no binding, so they always show empty text.
                netWins.Text = "";
                grid.Children.Add(netWins);

                Label bets = TextLabel(10, Color.FromRgb(245, 99, 96), LayoutOptions.End, LayoutOptions.End, new Thickness(0, 0, 10, 5));
                bets.Text = "";
                grid.Children.Add(bets);

                return new NativeViewCell { View = grid };
            }

            static Image CardImage(int column, string path, IValueConverter converter)
            {
                Image image = new Image
                {
                    WidthRequest = 33,
                    HeightRequest = 46,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                image.SetBinding(Image.SourceProperty, new Binding(path, converter: converter));
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, column);
                return image;
            }

            /// <summary>
            /// Labels always start at column 0 and cover columnSpan columns. A span of 10 covers
            /// the whole row, and a span of 6 reaches into the board cards.
            /// </summary>
            static Label TextLabel(int columnSpan, Color textColor, LayoutOptions vertical, LayoutOptions horizontal, Thickness margin)
            {
                Label label = new Label
                {
                    TextColor = textColor,
                    FontSize = 8,
                    VerticalOptions = vertical,
                    HorizontalOptions = horizontal,
                    Margin = margin
                };
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, 0);
                Grid.SetColumnSpan(label, columnSpan);
                return label;
            }

            IValueConverter CardConverter()
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue("cardConverter", out var value))
                        {
                            return (IValueConverter)value;
                        }
                    }
                }
                // This is the fallback when no element in parentValues has the key. The dictionary
                // indexer throws if the application resources lack "cardConverter" too.
                return (IValueConverter)Application.Current.Resources["cardConverter"];
            }
        }

    }

   

}
