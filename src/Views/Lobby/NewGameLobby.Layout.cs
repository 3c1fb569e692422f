using System;
using DLToolkit.Forms.Controls;
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TelviVia.Views.Lobby {

    public partial class NewGameLobby : ContentPage, IDisposable {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("TableNameColor", new GameLobbyColorConverter());
            resources.Add("AssignStarImage", new VIPStarImgConverter());
            resources.Add("ConverterDict2Img", new ConverterDict2Img());
            resources.Add("SetProfileImage", new ProfileImageFromURL());
            resources.Add("GameIDToGameTypeIconConverter", new GameIDToGameTypeIconConverter());
            resources.Add("BigNumberToKMBConverter", new BigNumberToKMBConverter());
            BackgroundColor = new Color(0D, 0D, 0D, 1D);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];

            var rootLayout = new MR.Gestures.RelativeLayout();
            rootLayout.Rotated += Cell_Rotated;

            var mainGrid = new Grid { RowSpacing = 0D, ColumnSpacing = 0D };
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
            var mainGridTap = new TapGestureRecognizer();
            mainGridTap.Tapped += OnImageBGTap;
            mainGrid.GestureRecognizers.Add(mainGridTap);
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(77, GridUnitType.Star) });

            var backgroundImage = new Image { Aspect = Aspect.Fill };
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.GameLobbyBG));
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 4);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 3);
            RelativeLayout.SetWidthConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Height));
            mainGrid.Children.Add(backgroundImage);

            var gameTypeBar = new Grid { ColumnSpacing = 0D, RowSpacing = 0D, Margin = new Thickness(0D, 0D, 0D, 0D) };
            Grid.SetRow(gameTypeBar, 1);
            Grid.SetColumn(gameTypeBar, 0);
            Grid.SetColumnSpan(gameTypeBar, 3);
            var gameTypeBarTap = new TapGestureRecognizer();
            gameTypeBarTap.Tapped += OnImageBGTap;
            gameTypeBar.GestureRecognizers.Add(gameTypeBarTap);
            gameTypeBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            for (int i = 0; i < 6; i++) {
                gameTypeBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.66, GridUnitType.Star) });
            }
            gameTypeBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12.66, GridUnitType.Star) });
            gameTypeBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gameTypeBar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });

            var btnAllGames = CreateGameTypeButton("ImageAllSource", 1, OnTabAll_Tapped);
            gameTypeBar.Children.Add(btnAllGames);
            var btnTexasGames = CreateGameTypeButton("ImageTexasSource", 2, OnTabTexas_Tapped);
            gameTypeBar.Children.Add(btnTexasGames);
            var btnPLOGames = CreateGameTypeButton("ImagePLOSource", 3, OnTabPLO_Tapped);
            gameTypeBar.Children.Add(btnPLOGames);
            var btn5CardsGames = CreateGameTypeButton("Image5CardsSource", 4, OnTab5Card_Tapped);
            gameTypeBar.Children.Add(btn5CardsGames);
            var btn6CardsGames = CreateGameTypeButton("Image6CardsSource", 5, OnTab6Card_Tapped);
            gameTypeBar.Children.Add(btn6CardsGames);
            var btn7CardsGames = CreateGameTypeButton("Image7CardsSource", 6, OnTab7Card_Tapped);
            gameTypeBar.Children.Add(btn7CardsGames);
            var btnFilterGames = CreateGameTypeButton("ImageFilterSource", 7, OnTabFilter_Tapped);
            gameTypeBar.Children.Add(btnFilterGames);
            mainGrid.Children.Add(gameTypeBar);

            var headerContainer = new Grid {
                ColumnSpacing = 5D,
                RowSpacing = 10D,
                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition { Width = new GridLength(10) },
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(10) }
                },
                RowDefinitions = new RowDefinitionCollection {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            Grid.SetRow(headerContainer, 2);
            Grid.SetColumn(headerContainer, 0);
            Grid.SetColumnSpan(headerContainer, 3);

            var tableColumnHeader = new Grid {
                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) }
                },
                IsVisible = false
            };
            Grid.SetRow(tableColumnHeader, 1);
            Grid.SetColumn(tableColumnHeader, 1);
            Grid.SetColumnSpan(tableColumnHeader, 3);

            var tableNameLabel = new Label {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(20D, 0D, 0D, 0D),
                FormattedText = CreateHeaderText("Table Name")
            };
            Grid.SetColumn(tableNameLabel, 0);
            tableColumnHeader.Children.Add(tableNameLabel);

            var blindsHeader = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Spacing = -2D,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(blindsHeader, 1);
            var blindsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            blindsTap.Tapped += OnBlindAscDescTap;
            blindsHeader.GestureRecognizers.Add(blindsTap);
            blindsHeader.Children.Add(new Label { FormattedText = CreateHeaderText("Blinds") });
            blindsHeader.Children.Add(new Image {
                Source = ImageSource.FromFile("DropDownArrow"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                Scale = 0.6
            });
            tableColumnHeader.Children.Add(blindsHeader);

            var buyInHeader = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Spacing = -2D,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(buyInHeader, 2);
            var buyInTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            buyInTap.Tapped += OnBuyInAscDescTap;
            buyInHeader.GestureRecognizers.Add(buyInTap);
            buyInHeader.Children.Add(new Label {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FormattedText = CreateHeaderText("Buy-in")
            });
            buyInHeader.Children.Add(new Image {
                Source = ImageSource.FromFile("DropDownArrow"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                Scale = 0.6
            });
            tableColumnHeader.Children.Add(buyInHeader);

            var playersLabel = new Label {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FormattedText = CreateHeaderText("Players")
            };
            Grid.SetColumn(playersLabel, 3);
            tableColumnHeader.Children.Add(playersLabel);

            headerContainer.Children.Add(tableColumnHeader);
            mainGrid.Children.Add(headerContainer);

            var gameTableList = new ListView(ListViewCachingStrategy.RecycleElement) {
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                IsPullToRefreshEnabled = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.Transparent,
                HasUnevenRows = true,
                Margin = new Thickness(0D, 10D, 0D, 0D)
            };
            Grid.SetRow(gameTableList, 3);
            Grid.SetColumn(gameTableList, 0);
            Grid.SetColumnSpan(gameTableList, 3);
            gameTableList.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
            gameTableList.SetBinding(ListView.RefreshCommandProperty, new Binding("FlowListRefreshCommand"));
            gameTableList.ItemTapped += Handle_ItemTapped;
            var gameTableListTemplate = new DataTemplate();
            var gameTableListTemplateLoader = new GameTableListTemplate {
                parentValues = new object[] { gameTableListTemplate, gameTableList, mainGrid, rootLayout, this },
                root = this
            };
            ((IDataTemplate)gameTableListTemplate).LoadTemplate = gameTableListTemplateLoader.LoadDataTemplate;
            gameTableList.ItemTemplate = gameTableListTemplate;
            mainGrid.Children.Add(gameTableList);

            var gameTableList2 = new FlowListView {
                BackgroundColor = Color.Transparent,
                IsVisible = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2
            };
            Grid.SetRow(gameTableList2, 3);
            Grid.SetColumn(gameTableList2, 0);
            Grid.SetColumnSpan(gameTableList2, 3);
            gameTableList2.FlowItemTapped += Handle_ItemTapped;
            var gameTableFlowTemplate = new DataTemplate();
            var gameTableFlowTemplateLoader = new GameTableFlowTemplate {
                parentValues = new object[] { gameTableFlowTemplate, gameTableList2, mainGrid, rootLayout, this },
                root = this
            };
            ((IDataTemplate)gameTableFlowTemplate).LoadTemplate = gameTableFlowTemplateLoader.LoadDataTemplate;
            gameTableList2.FlowColumnTemplate = gameTableFlowTemplate;
            mainGrid.Children.Add(gameTableList2);

            var frameTest = new BoxView {
                BackgroundColor = new Color(0.027450980618596077D, 0.031372550874948502D, 0.039215687662363052D, 0.60000002384185791D)
            };
            frameTest.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBGFrameVisible"));
            Grid.SetRow(frameTest, 0);
            Grid.SetColumn(frameTest, 0);
            Grid.SetColumnSpan(frameTest, 3);
            Grid.SetRowSpan(frameTest, 4);
            mainGrid.Children.Add(frameTest);

            var noDataFoundImage = new Image {
                Source = ImageSource.FromFile("NoDataFound"),
                WidthRequest = 218D,
                HeightRequest = 100D,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(noDataFoundImage, 3);
            Grid.SetColumn(noDataFoundImage, 0);
            Grid.SetColumnSpan(noDataFoundImage, 3);
            noDataFoundImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowNoDataFoundIcon"));
            mainGrid.Children.Add(noDataFoundImage);

            var filterOption = new TelviVia.Views.Menu.MainLobbyFilters {
                HeightRequest = 500D,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0D, -10D, 0D, 10D)
            };
            Grid.SetRow(filterOption, 3);
            Grid.SetColumn(filterOption, 1);
            Grid.SetColumnSpan(filterOption, 2);
            filterOption.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFilterVisible"));
            filterOption.ItemClicked_Reset += ItemClicked_Reset;
            mainGrid.Children.Add(filterOption);

            var menuOption = new TelviVia.Views.Menu.MenuOption {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0D, 0D, 0D, 50D)
            };
            Grid.SetRow(menuOption, 0);
            Grid.SetRowSpan(menuOption, 4);
            Grid.SetColumn(menuOption, 0);
            Grid.SetColumnSpan(menuOption, 2);
            menuOption.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMenuVisible"));
            menuOption.OnMenuClicked += MenuOption_OnMenuClicked;
            mainGrid.Children.Add(menuOption);

            var iPhoneMenuOption = new TelviVia.Views.IPhone.IPhoneMenuOption {
                HeightRequest = 100D,
                WidthRequest = 550D,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(iPhoneMenuOption, 0);
            Grid.SetRowSpan(iPhoneMenuOption, 4);
            Grid.SetColumn(iPhoneMenuOption, 0);
            iPhoneMenuOption.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsIPhoneMenuVisible"));
            iPhoneMenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
            mainGrid.Children.Add(iPhoneMenuOption);

            var actPageLoder = new ActivityIndicator {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            Grid.SetRow(actPageLoder, 3);
            Grid.SetColumn(actPageLoder, 0);
            Grid.SetColumnSpan(actPageLoder, 3);
            actPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            actPageLoder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            mainGrid.Children.Add(actPageLoder);

            var gestureLabel = new NativeLabel {
                Text = "Drag down to change view",
                TextColor = Color.White,
                FontSize = 15,
                Margin = new Thickness(0D, -150D, 0D, 0D),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(gestureLabel, 3);
            Grid.SetColumn(gestureLabel, 0);
            Grid.SetColumnSpan(gestureLabel, 3);
            gestureLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleGestureAnimation"));
            mainGrid.Children.Add(gestureLabel);

            var swipeDownIcon = new Image {
                Source = ImageSource.FromFile("Navigator_DragDown.png"),
                WidthRequest = 120D,
                HeightRequest = 120D,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(swipeDownIcon, 3);
            Grid.SetColumn(swipeDownIcon, 0);
            Grid.SetColumnSpan(swipeDownIcon, 3);
            swipeDownIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleGestureAnimation"));
            mainGrid.Children.Add(swipeDownIcon);

            rootLayout.Children.Add(mainGrid, (Constraint)null);

            INameScope nameScope = NameScope.GetNameScope(this);
            if (nameScope == null) {
                nameScope = new NameScope();
            }
            NameScope.SetNameScope(this, nameScope);
            RegisterElementName(nameScope, "ContentPageLobby", this);
            RegisterElementName(nameScope, "MainGrid", mainGrid);
            RegisterElementName(nameScope, "BackgroungBG", backgroundImage);
            RegisterElementName(nameScope, "BtnAllGames", btnAllGames);
            RegisterElementName(nameScope, "BtnTexasGames", btnTexasGames);
            RegisterElementName(nameScope, "BtnPLOGames", btnPLOGames);
            RegisterElementName(nameScope, "Btn5CardsGames", btn5CardsGames);
            RegisterElementName(nameScope, "Btn6CardsGames", btn6CardsGames);
            RegisterElementName(nameScope, "Btn7CardsGames", btn7CardsGames);
            RegisterElementName(nameScope, "BtnFilterGames", btnFilterGames);
            RegisterElementName(nameScope, "TableColumnHeader", tableColumnHeader);
            RegisterElementName(nameScope, "GameTableList", gameTableList);
            RegisterElementName(nameScope, "GameTableList2", gameTableList2);
            RegisterElementName(nameScope, "FrameTest", frameTest);
            RegisterElementName(nameScope, "lblGameLobbyNoDataFound", noDataFoundImage);
            RegisterElementName(nameScope, "FilterOption", filterOption);
            RegisterElementName(nameScope, "MenuOption", menuOption);
            RegisterElementName(nameScope, "IPhoneMenuOption", iPhoneMenuOption);
            RegisterElementName(nameScope, "ActPageLoder", actPageLoder);
            RegisterElementName(nameScope, "lblGeastureLable", gestureLabel);
            RegisterElementName(nameScope, "IconSwipeDownGesture", swipeDownIcon);

            this.ContentPageLobby = this;
            MainGrid = mainGrid;
            BackgroungBG = backgroundImage;
            BtnAllGames = btnAllGames;
            BtnTexasGames = btnTexasGames;
            BtnPLOGames = btnPLOGames;
            Btn5CardsGames = btn5CardsGames;
            Btn6CardsGames = btn6CardsGames;
            Btn7CardsGames = btn7CardsGames;
            BtnFilterGames = btnFilterGames;
            TableColumnHeader = tableColumnHeader;
            GameTableList = gameTableList;
            GameTableList2 = gameTableList2;
            FrameTest = frameTest;
            lblGameLobbyNoDataFound = noDataFoundImage;
            FilterOption = filterOption;
            MenuOption = menuOption;
            IPhoneMenuOption = iPhoneMenuOption;
            ActPageLoder = actPageLoder;
            lblGeastureLable = gestureLabel;
            IconSwipeDownGesture = swipeDownIcon;

            this.Content = rootLayout;
        }

        private static void RegisterElementName(INameScope nameScope, string name, Element element) {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null) {
                element.StyleId = name;
            }
        }

        private static Image CreateGameTypeButton(string sourcePath, int column, EventHandler tapped) {
            var button = new Image {
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.Fill
            };
            button.SetBinding(Image.SourceProperty, new Binding(sourcePath));
            Grid.SetRow(button, 0);
            Grid.SetColumn(button, column);
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            button.GestureRecognizers.Add(tap);
            return button;
        }

        private static FormattedString CreateHeaderText(string text) {
            var formattedText = new FormattedString();
            formattedText.Spans.Add(new Span {
                FontFamily = "RobotoRegular",
                TextColor = Color.White,
                FontSize = 12,
                Text = text
            });
            return formattedText;
        }
    }
}
