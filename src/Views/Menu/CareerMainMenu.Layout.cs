/*
 * Builds a two-section career menu in code: "Ring Game" with seven game rows and "Tournament" with
 * SNG and MTT. Each section has a header with a down/right arrow pair, a label, a separator and a
 * transparent tap area. Below the header is a sub-grid of rows, each with two stacked radio images
 * and a label. Selection and expansion are shown only by swapping opacities between paired images,
 * never by changing sources. Every named element is registered in the view's name scope, and the
 * static helpers create the styled pieces and place them.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace TelviVia.Views.Menu
{
    public partial class CareerMainMenu : ContentView
    {
        private static readonly Color PanelColor = Color.FromRgb(49, 49, 49);
        private static readonly Color SeparatorColor = Color.FromRgb(39, 39, 39);

        /// <summary>
        /// The outer grid and the two sub-grids placed in its rows 2 and 4.
        /// </summary>
        private Grid CareerAllMainMenu, LobbyMenu, GlobalMenu;
        /// <summary>
        /// Arrow pairs that share one cell; each pair starts with exactly one image at opacity 1.
        /// Ring Game starts with the down arrow showing and Tournament with the right arrow.
        /// </summary>
        private Image DownLG, UpLG, DownGT, UpGT;
        private Image RB_TexasImageLB, RB_TexasImageLB1, RB_OmahaImageLB, RB_OmahaImageLB1, RB_TRIT, RB_TRIT1, RB_ORIT, RB_ORIT1;
        private Image RB_O5Card, RB_O5Card1, RB_ORIT5Card, RB_ORIT5Card1, RB_O6Card, RB_O6Card1;
        private Image RB_SNGGTImage, RB_SNGGTImage1, RB_MTTGTImage, RB_MTTGTImage1;
        /// <summary>
        /// The Tournament header's separator. It starts hidden, unlike the Ring Game one.
        /// </summary>
        private RoundedBox tornament;

        /// <summary>
        /// Builds the view in code in place of a generated XAML loader; every named element is
        /// registered so FindByName and StyleId lookups keep working.
        /// </summary>
        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Spacing = 0
            };

            CareerAllMainMenu = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            for (int row = 0; row < 5; row++)
            {
                CareerAllMainMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(84, GridUnitType.Star) });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            AddAt(CareerAllMainMenu, new RoundedBox
            {
                BackgroundColor = PanelColor,
                CornerRadius = 1,
                Margin = new Thickness(0, -5, 0, 13)
            }, 0, 0, 5, 4);

            // Ring game section
            DownLG = CreateArrowImage("IconDownArrow", 1, 30, new Thickness(5, 2, 0, -2));
            UpLG = CreateArrowImage("IconrightArrow", 0, 20, new Thickness(5, 0, 0, 0));
            AddAt(CareerAllMainMenu, DownLG, 1, 1);
            AddAt(CareerAllMainMenu, UpLG, 1, 1);
            AddAt(CareerAllMainMenu, CreateHeaderLabel("Ring Game", new Thickness(5, 2, 0, -2)), 1, 2);
            AddAt(CareerAllMainMenu, CreateHeaderSeparator(), 1, 0, 1, 4);
            AddAt(CareerAllMainMenu, CreateTapArea(OnLobbyClick), 1, 1, 1, 4);

            LobbyMenu = CreateSubMenu(7);

            RB_TexasImageLB = CreateRadioImage("RadioBtn1", 0, LayoutOptions.Center);
            RB_TexasImageLB1 = CreateRadioImage("RadioBtn2", 1, LayoutOptions.Center);
            AddMenuRow(LobbyMenu, 0, RB_TexasImageLB, RB_TexasImageLB1, "Texas Holdem", LayoutOptions.Center,
                CreateSeparator(LayoutOptions.Center), 2, OnCashGameTexasClick);

            RB_OmahaImageLB = CreateRadioImage("RadioBtn1", 1, LayoutOptions.Center);
            RB_OmahaImageLB1 = CreateRadioImage("RadioBtn2", 0, LayoutOptions.Center);
            AddMenuRow(LobbyMenu, 1, RB_OmahaImageLB, RB_OmahaImageLB1, "Omaha", LayoutOptions.CenterAndExpand,
                CreateSeparator(LayoutOptions.End), 1, OnCashGameOmahaClick);

            RB_TRIT = CreateRadioImage("RadioBtn1", 1, LayoutOptions.Center);
            RB_TRIT1 = CreateRadioImage("RadioBtn2", 0, LayoutOptions.Center);
            AddMenuRow(LobbyMenu, 2, RB_TRIT, RB_TRIT1, "Texas RIT", LayoutOptions.CenterAndExpand,
                CreateSeparator(LayoutOptions.End), 1, OnCashGameTexasRITClick);

            RB_ORIT = CreateRadioImage("RadioBtn1", 1, LayoutOptions.Center);
            RB_ORIT1 = CreateRadioImage("RadioBtn2", 0, LayoutOptions.Center);
            AddMenuRow(LobbyMenu, 3, RB_ORIT, RB_ORIT1, "Omaha RIT", LayoutOptions.CenterAndExpand,
                CreateSeparator(LayoutOptions.End), 1, OnCashGameOmahaRITClick);

            RB_O5Card = CreateRadioImage("RadioBtn1", 1, LayoutOptions.Center);
            RB_O5Card1 = CreateRadioImage("RadioBtn2", 0, LayoutOptions.Center);
            AddMenuRow(LobbyMenu, 4, RB_O5Card, RB_O5Card1, "PLO5", LayoutOptions.CenterAndExpand,
                CreateSeparator(LayoutOptions.End), 1, OnCashGameOmaha5CardClick);

            RB_ORIT5Card = CreateRadioImage("RadioBtn1", 1, LayoutOptions.Center);
            RB_ORIT5Card1 = CreateRadioImage("RadioBtn2", 0, LayoutOptions.Center);
            AddMenuRow(LobbyMenu, 5, RB_ORIT5Card, RB_ORIT5Card1, "PLO5 RIT", LayoutOptions.CenterAndExpand,
                CreateSeparator(LayoutOptions.End), 1, OnCashGameOmahaRIT5CardClick);

            RB_O6Card = CreateRadioImage("RadioBtn1", 1, LayoutOptions.Center);
            RB_O6Card1 = CreateRadioImage("RadioBtn2", 0, LayoutOptions.Center);
            AddMenuRow(LobbyMenu, 6, RB_O6Card, RB_O6Card1, "PLO6", LayoutOptions.CenterAndExpand,
                CreateSeparator(LayoutOptions.End), 1, OnCashGameOmaha6CardClick);

            AddAt(CareerAllMainMenu, LobbyMenu, 2, 1, 1, 2);

            // Tournament section
            DownGT = CreateArrowImage("IconDownArrow", 0, 30, new Thickness(5, -7, 0, -5));
            UpGT = CreateArrowImage("IconrightArrow", 1, 20, new Thickness(5, -7, 0, -5));
            AddAt(CareerAllMainMenu, DownGT, 3, 1);
            AddAt(CareerAllMainMenu, UpGT, 3, 1);
            AddAt(CareerAllMainMenu, CreateHeaderLabel("Tournament", new Thickness(5, 0, 0, 0)), 3, 2);
            tornament = CreateHeaderSeparator();
            tornament.IsVisible = false;
            AddAt(CareerAllMainMenu, tornament, 3, 0, 1, 4);
            AddAt(CareerAllMainMenu, CreateTapArea(OnGlobalClick), 3, 1, 1, 4);

            GlobalMenu = CreateSubMenu(2);

            RB_SNGGTImage = CreateRadioImage("RadioBtn1", 1, LayoutOptions.CenterAndExpand);
            RB_SNGGTImage1 = CreateRadioImage("RadioBtn2", 0, LayoutOptions.CenterAndExpand);
            AddMenuRow(GlobalMenu, 0, RB_SNGGTImage, RB_SNGGTImage1, "SNG", LayoutOptions.CenterAndExpand,
                CreateSeparator(LayoutOptions.Center), 2, OnGlobalSNGClick);

            RB_MTTGTImage = CreateRadioImage("RadioBtn1", 1, LayoutOptions.CenterAndExpand);
            RB_MTTGTImage1 = CreateRadioImage("RadioBtn2", 0, LayoutOptions.CenterAndExpand);
            AddMenuRow(GlobalMenu, 1, RB_MTTGTImage, RB_MTTGTImage1, "MTT", LayoutOptions.CenterAndExpand,
                null, 1, OnGlobalMTTClick);

            AddAt(CareerAllMainMenu, GlobalMenu, 4, 1, 1, 2);

            layout.Children.Add(CareerAllMainMenu);

            RegisterName(nameScope, "CareerAllMainMenu", CareerAllMainMenu);
            RegisterName(nameScope, "DownLG", DownLG);
            RegisterName(nameScope, "UpLG", UpLG);
            RegisterName(nameScope, "LobbyMenu", LobbyMenu);
            RegisterName(nameScope, "RB_TexasImageLB", RB_TexasImageLB);
            RegisterName(nameScope, "RB_TexasImageLB1", RB_TexasImageLB1);
            RegisterName(nameScope, "RB_OmahaImageLB", RB_OmahaImageLB);
            RegisterName(nameScope, "RB_OmahaImageLB1", RB_OmahaImageLB1);
            RegisterName(nameScope, "RB_TRIT", RB_TRIT);
            RegisterName(nameScope, "RB_TRIT1", RB_TRIT1);
            RegisterName(nameScope, "RB_ORIT", RB_ORIT);
            RegisterName(nameScope, "RB_ORIT1", RB_ORIT1);
            RegisterName(nameScope, "RB_O5Card", RB_O5Card);
            RegisterName(nameScope, "RB_O5Card1", RB_O5Card1);
            RegisterName(nameScope, "RB_ORIT5Card", RB_ORIT5Card);
            RegisterName(nameScope, "RB_ORIT5Card1", RB_ORIT5Card1);
            RegisterName(nameScope, "RB_O6Card", RB_O6Card);
            RegisterName(nameScope, "RB_O6Card1", RB_O6Card1);
            RegisterName(nameScope, "DownGT", DownGT);
            RegisterName(nameScope, "UpGT", UpGT);
            RegisterName(nameScope, "tornament", tornament);
            RegisterName(nameScope, "GlobalMenu", GlobalMenu);
            RegisterName(nameScope, "RB_SNGGTImage", RB_SNGGTImage);
            RegisterName(nameScope, "RB_SNGGTImage1", RB_SNGGTImage1);
            RegisterName(nameScope, "RB_MTTGTImage", RB_MTTGTImage);
            RegisterName(nameScope, "RB_MTTGTImage1", RB_MTTGTImage1);

            Content = layout;
        }

        /// <summary>
        /// Registering each element lets FindByName resolve the name to that element.
        /// </summary>
        private static void RegisterName(INameScope scope, string name, Element element)
        {
            scope.RegisterName(name, element);
            // Keeps an existing StyleId and only falls back to the registered name when none is
            // set.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Row and column are zero-based and spans default to 1. Children added later are drawn
        /// above earlier ones in the same cell.
        /// </summary>
        private static void AddAt(Grid grid, View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumnSpan(view, columnSpan);
            grid.Children.Add(view);
        }

        private static void AddMenuRow(Grid menu, int row, Image firstRadio, Image secondRadio, string text,
            LayoutOptions textOptions, RoundedBox separator, int separatorRowSpan, EventHandler tapped)
        {
            AddAt(menu, firstRadio, row, 0);
            // Both radio images share one cell and differ only by opacity (one is 0, the other 1),
            // so the handlers show a choice by swapping opacities rather than changing sources.
            AddAt(menu, secondRadio, row, 0);
            // The label goes in column 1, next to the radio pair in column 0.
            AddAt(menu, CreateMenuLabel(text, textOptions), row, 1);
            // A null separator leaves the row without a line, as for the last Tournament row.
            if (separator != null)
            {
                AddAt(menu, separator, row, 0, separatorRowSpan, 4);
            }
            // Added last so it sits on top of the radio images and label in the same row and
            // receives the tap for the whole row, across all four columns.
            AddAt(menu, CreateTapArea(tapped), row, 0, 1, 4);
        }

        /// <summary>
        /// Rows are auto-sized, so a row takes the height of its content. The -10 top margin pulls
        /// the sub-menu up under its header, and the +10 bottom margin restores the space below.
        /// </summary>
        private static Grid CreateSubMenu(int rows)
        {
            var menu = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0, -10, 0, 10)
            };
            for (int row = 0; row < rows; row++)
            {
                menu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            // Both columns are auto, so the sub-menu is only as wide as its radios and labels.
            menu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            menu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            return menu;
        }

        /// <summary>
        /// Height is fixed at 30 and width varies: 30 for the down arrows, 20 for the right arrows.
        /// </summary>
        private static Image CreateArrowImage(string source, double opacity, double width, Thickness margin)
        {
            return new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = source,
                Opacity = opacity,
                WidthRequest = width,
                HeightRequest = 30,
                Margin = margin
            };
        }

        /// <summary>
        /// The -5 right margin offsets the +5 left margin, so the image takes no extra horizontal
        /// room.
        /// </summary>
        private static Image CreateRadioImage(string source, double opacity, LayoutOptions verticalOptions)
        {
            return new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = verticalOptions,
                WidthRequest = 20,
                HeightRequest = 20,
                Margin = new Thickness(5, 0, -5, 0),
                Source = source,
                Opacity = opacity
            };
        }

        private static Label CreateHeaderLabel(string text, Thickness margin)
        {
            return new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                Text = text,
                FontSize = 15,
                Margin = margin
            };
        }

        /// <summary>
        /// As with the radios, the +10/-10 margins shift the text right without widening its
        /// column.
        /// </summary>
        private static Label CreateMenuLabel(string text, LayoutOptions verticalOptions)
        {
            return new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = verticalOptions,
                TextColor = Color.White,
                Text = text,
                FontSize = 14,
                Margin = new Thickness(10, 0, -10, 0)
            };
        }

        /// <summary>
        /// Only this header form has a 10 bottom margin, which keeps the line clear of the next
        /// row.
        /// </summary>
        private static RoundedBox CreateHeaderSeparator()
        {
            return new RoundedBox
            {
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(1, 0, 1, 10),
                BackgroundColor = SeparatorColor,
                CornerRadius = 0
            };
        }

        private static RoundedBox CreateSeparator(LayoutOptions verticalOptions)
        {
            return new RoundedBox
            {
                HeightRequest = 1,
                VerticalOptions = verticalOptions,
                BackgroundColor = SeparatorColor,
                CornerRadius = 0
            };
        }

        /// <summary>
        /// A transparent BoxView stays hit-testable, so it catches taps without hiding what lies
        /// beneath it.
        /// </summary>
        private static BoxView CreateTapArea(EventHandler tapped)
        {
            var area = new BoxView { BackgroundColor = Color.Transparent };
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            area.GestureRecognizers.Add(tap);
            return area;
        }
    }
}
