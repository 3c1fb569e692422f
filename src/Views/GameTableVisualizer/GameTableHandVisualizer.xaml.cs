/*
 * Builds a stack of ten hidden card images on the game table page's main grid. DealCards gives
 * every image the same 32 by 47 size, zero opacity and zero translation, binds its source to
 * TableDealCardImage, and places it in row 0 (spanning two rows), column 0 of MainGridLayout. The
 * images are kept in the fields DealCards1 to DealCards10, so other code in the page can reach
 * them after they are added.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.GameTableVisualizer {
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        /// <summary>
        /// MainGridLayout must already be assigned before this runs, or the first Children.Add
        /// throws a NullReferenceException. Each call adds ten new images. A second call points the
        /// ten fields at the new set, while the earlier images stay among the grid's children.
        /// </summary>
        public void DealCards() {
            // deal out the cards.
            DealCards1 = new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            // The binding has no Source, so TableDealCardImage is resolved against the image's
            // BindingContext. The image inherits that context from MainGridLayout once it is
            // added, so all ten cards show the same picture.
            DealCards1.SetBinding(Image.SourceProperty, new Binding {
                Path = "TableDealCardImage"
            });
            // Row 0, a row span of 2 and column 0 are the same for every card, so all ten share
            // one grid area. With Center options they sit exactly on top of each other.
            Grid.SetRow(DealCards1, 0);
            Grid.SetRowSpan(DealCards1, 2);
            Grid.SetColumn(DealCards1, 0);
            // Adding the image to Children is what puts it in the visual tree. At Opacity 0 it
            // still takes part in layout but cannot be seen until its opacity is raised.
            MainGridLayout.Children.Add(DealCards1);

            // This is identical to the first card; only the field differs. In a Grid, later
            // children draw above earlier ones, so the order of these blocks decides the stacking.
            DealCards2 = new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards2.SetBinding(Image.SourceProperty, new Binding {
                Path = "TableDealCardImage"
            });
            Grid.SetRow(DealCards2, 0);
            Grid.SetRowSpan(DealCards2, 2);
            Grid.SetColumn(DealCards2, 0);
            MainGridLayout.Children.Add(DealCards2);

            // This is the third copy of the same setup. Changing size, position or binding here
            // without changing the other nine would make this card differ from the rest of the
            // stack.
            DealCards3 = new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards3.SetBinding(Image.SourceProperty, new Binding {
                Path = "TableDealCardImage"
            });
            Grid.SetRow(DealCards3, 0);
            Grid.SetRowSpan(DealCards3, 2);
            Grid.SetColumn(DealCards3, 0);
            MainGridLayout.Children.Add(DealCards3);

            DealCards4 = new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards4.SetBinding(Image.SourceProperty, new Binding {
                Path = "TableDealCardImage"
            });
            Grid.SetRow(DealCards4, 0);
            Grid.SetRowSpan(DealCards4, 2);
            Grid.SetColumn(DealCards4, 0);
            MainGridLayout.Children.Add(DealCards4);

            // The fifth card follows the same steps: create the image, bind its source, set its
            // grid cell, then add it.
            DealCards5 = new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards5.SetBinding(Image.SourceProperty, new Binding {
                Path = "TableDealCardImage"
            });
            Grid.SetRow(DealCards5, 0);
            Grid.SetRowSpan(DealCards5, 2);
            Grid.SetColumn(DealCards5, 0);
            MainGridLayout.Children.Add(DealCards5);

            DealCards6 = new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards6.SetBinding(Image.SourceProperty, new Binding {
                Path = "TableDealCardImage"
            });
            Grid.SetRow(DealCards6, 0);
            Grid.SetRowSpan(DealCards6, 2);
            Grid.SetColumn(DealCards6, 0);
            MainGridLayout.Children.Add(DealCards6);

            // The seventh card starts at translation 0, like the others, so any later movement is
            // measured from the shared centred position.
            DealCards7 = new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards7.SetBinding(Image.SourceProperty, new Binding {
                Path = "TableDealCardImage"
            });
            Grid.SetRow(DealCards7, 0);
            Grid.SetRowSpan(DealCards7, 2);
            Grid.SetColumn(DealCards7, 0);
            MainGridLayout.Children.Add(DealCards7);

            DealCards8 = new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards8.SetBinding(Image.SourceProperty, new Binding {
                Path = "TableDealCardImage"
            });
            Grid.SetRow(DealCards8, 0);
            Grid.SetRowSpan(DealCards8, 2);
            Grid.SetColumn(DealCards8, 0);
            MainGridLayout.Children.Add(DealCards8);

            DealCards9 = new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards9.SetBinding(Image.SourceProperty, new Binding {
                Path = "TableDealCardImage"
            });
            Grid.SetRow(DealCards9, 0);
            Grid.SetRowSpan(DealCards9, 2);
            Grid.SetColumn(DealCards9, 0);
            MainGridLayout.Children.Add(DealCards9);

            // DealCards10 is created and added last, so it draws on top of the other nine.
            DealCards10 = new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards10.SetBinding(Image.SourceProperty, new Binding {
                Path = "TableDealCardImage"
            });
            Grid.SetRow(DealCards10, 0);
            Grid.SetRowSpan(DealCards10, 2);
            Grid.SetColumn(DealCards10, 0);
            // After this line the grid holds ten more children than before the call, all invisible
            // and all in the same cell.
            MainGridLayout.Children.Add(DealCards10);

        }
    }
}
