/*
 * Builds the table-info popup in code: eight translated captions beside values bound to the
 * BindingContext, with close and OK handlers attached.
 */
using System;
using TelviVia.LanguageHelpers;
using TelviVia.UtilityClasses;
using TelviVia.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTableInfoPopup : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// Info-grid row 0 has zero height, so the eight captions fill rows 1 to 8 in equal shares.
        /// </summary>
        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var outerGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            var popupGrid = new Grid();
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var backgroundImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 3);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 3);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            popupGrid.Children.Add(backgroundImage);

            var headerImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(headerImage, 0);
            Grid.SetColumn(headerImage, 0);
            Grid.SetColumnSpan(headerImage, 3);
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            popupGrid.Children.Add(headerImage);

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromRgb(185, 185, 185),
                Text = "Table Info",
                FontSize = 20
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            Grid.SetColumnSpan(titleLabel, 3);
            popupGrid.Children.Add(titleLabel);

            ImgClosePopup = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 2);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup);

            var infoGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            Grid.SetRow(infoGrid, 1);
            Grid.SetColumn(infoGrid, 0);
            Grid.SetColumnSpan(infoGrid, 3);
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            for (int row = 0; row < 8; row++)
            {
                infoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11.11, GridUnitType.Star) });
            }

            string Translate(string key)
            {
                return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
            }

            Label AddCaption(int row, string key)
            {
                var label = new Label
                {
                    TextColor = Color.WhiteSmoke,
                    Text = Translate(key),
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 1);
                Grid.SetColumnSpan(label, 2);
                infoGrid.Children.Add(label);
                return label;
            }

            Label AddValue(int row, string path, string format)
            {
                var label = new Label
                {
                    TextColor = Color.WhiteSmoke,
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 3);
                Grid.SetColumnSpan(label, 2);
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
                infoGrid.Children.Add(label);
                return label;
            }

            lblTable = AddCaption(1, "lblTableId");
            AddValue(1, "tableid", null);
            lblTableName = AddCaption(2, "lblTableName");
            AddValue(2, "TableName", null);
            lblMinLimit = AddCaption(3, "lblMinLimit");
            AddValue(3, "Min_Limit", "{0:0.00}");
            lblMaxLimit = AddCaption(4, "lblMaxLimit");
            AddValue(4, "Max_Limit", "{0:0.00}");
            lblRake = AddCaption(5, "lblRake");
            AddValue(5, "Rake", "{0}%");
            lblRakeCap = AddCaption(6, "lblRakeCap");
            AddValue(6, "RakeCap", "{0:0.00}");
            lblLimit = AddCaption(7, "lblLimit");
            AddValue(7, "ShowGameLimit", null);
            lblGameType = AddCaption(8, "lblGameType");
            AddValue(8, "ShowGameType", null);

            popupGrid.Children.Add(infoGrid);

            ImgFooterBG = new Image
            {
                Aspect = Aspect.Fill,
                Margin = new Thickness(1)
            };
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 3);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            popupGrid.Children.Add(ImgFooterBG);

            ImgConfirm = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            };
            Grid.SetRow(ImgConfirm, 2);
            Grid.SetColumn(ImgConfirm, 1);
            ImgConfirm.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank2"));
            ImgConfirm.LabelText = Translate("lblOK");
            ImgConfirm.SetValue(SubmitImage.RegularScaleProperty, 1d);
            ImgConfirm.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            ImgConfirm.Completed += OnBtnOkPopup;
            popupGrid.Children.Add(ImgConfirm);

            outerGrid.Children.Add(popupGrid);

            var mainLayout = new RelativeLayout();
            mainLayout.Children.Add(
                outerGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            Content = new ScrollView
            {
                Content = mainLayout
            };
        }
    }
}
