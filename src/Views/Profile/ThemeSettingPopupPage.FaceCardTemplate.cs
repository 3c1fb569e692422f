/*
 * Builds the item template for the face card list: each item becomes a grid where the face card
 * picture, a selection marker and a name label share the same cell span. The nested class's
 * LoadDataTemplate calls the static factory and expands the template into one grid.
 */
using Plugin.Settings;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.LanguageHelpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Profile
{
	public partial class ThemeSettingPopupPage : PopupPage
	{
        private sealed class FacecardItemsCLSTemplate
        {
            internal object[] parentValues;
            internal ThemeSettingPopupPage root;
            /// <summary>
            /// Each call builds a new DataTemplate and runs its factory, so every call returns a
            /// separate Grid that shares no views with earlier ones.
            /// </summary>
            internal object LoadDataTemplate() { return CreateFaceCardTemplate().CreateContent(); }
        }

        static DataTemplate CreateFaceCardTemplate ()
        {
            return new DataTemplate (() =>
            {
                var faceCardImage = new Image{
                    VerticalOptions = LayoutOptions.Start,
                    Aspect= Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The binding path is looked up on each item's BindingContext when the template is
                // applied.
                faceCardImage.SetBinding (Image.SourceProperty, "FaceCardImage");
                Grid.SetRow (faceCardImage, 2);
                Grid.SetColumn (faceCardImage, 1);
                Grid.SetColumnSpan (faceCardImage, 2);

                // This image is listed after faceCardImage in Children and occupies the same
                // cells, so it is drawn over the face card.
                var selectedImage = new Image{
                    VerticalOptions = LayoutOptions.Start,
                    Source = "SelectedFacecard",Aspect= Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The marker shows or hides according to the item's ImageOpacity2 value rather
                // than changing its opacity.
                selectedImage.SetBinding (VisualElement.IsVisibleProperty, "ImageOpacity2");
                Grid.SetRow (selectedImage, 2);
                Grid.SetColumn (selectedImage, 1);
                Grid.SetColumnSpan (selectedImage, 2);

                // With VerticalOptions End, the label sits at the bottom of the 80-unit row, on
                // top of both images.
                var nameLabel = new Label{
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    TextColor = Color.FromHex("F7C639"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 13
                };
                nameLabel.SetBinding (Label.TextProperty, "FaceCardDisplayName");
                Grid.SetRow (nameLabel, 2);
                Grid.SetColumn (nameLabel, 1);
                Grid.SetColumnSpan (nameLabel, 2);

                // The star widths 2.5:75:20:2.5 add up to 100, so columns 1 and 2 together take
                // 95% of the width, for example 190 of a 200-wide grid.
                return new Grid
                {
                    RowDefinitions = {
                        new RowDefinition { Height = new GridLength(2.5,GridUnitType.Absolute) },
                        new RowDefinition { Height = new GridLength(10, GridUnitType.Absolute) },
                        new RowDefinition { Height = new GridLength(80,GridUnitType.Absolute) },
                        new RowDefinition { Height = new GridLength(2.5,GridUnitType.Absolute) }
                    },
                    ColumnDefinitions = {
                        new ColumnDefinition {Width = new GridLength(2.5, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(75, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(20, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(2.5, GridUnitType.Star)}
                    },
                    Children = {
                        faceCardImage,
                        selectedImage,
                        nameLabel
                    }
                };
            });
        }
    }
}
